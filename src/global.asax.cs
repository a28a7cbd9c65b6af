/*
 * Keeps one GatewayOPCServer connection for the web application and shares it with pages through
 * Application["opc_server"]. Application start connects it and zeroes a session counter, which
 * session start and end change under the application lock; the stored server is disconnected when
 * that count returns to zero and at application end.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Opc;
using OpcDbGateway;
using System.Configuration;

namespace ASP
{
	public class global_asax : System.Web.HttpApplication
	{
        /// <summary>
        /// Null until a connection succeeds, and reset to null by a failed start so a later call
        /// builds a new server.
        /// </summary>
        protected GatewayOPCServer m_server;

        private void StartOPCServer()
        {
            try
            {
                if (m_server == null)
                {
                    string strServerLocation = System.Web.Configuration.WebConfigurationManager.AppSettings["opc_server_address"];
                    if (string.IsNullOrEmpty(strServerLocation))
                        strServerLocation = "opcda://localhost/BridaRa.OpcDbGatewayDA";
                    URL url = new URL(strServerLocation);
                    m_server = new GatewayOPCServer(url);
                    m_server.Connect();              
                    // Stored only after Connect returns, so a failing connection leaves nothing in
                    // application state.
                    Application["opc_server"] = m_server;
                }
                else
                {
                    m_server.ReconnectIfNeeded();
                }                
            }
            catch(Exception e) 
            {
                System.Diagnostics.Trace.TraceError("OPC server start failed: " + e);
                Application["opc_server"] = null;
                m_server = null;
            }
        }

        private void StopOPCServer()
        {
            try
            {
                // Taken from application state, which a failed start leaves null, so the
                // disconnect is then skipped.
                m_server = (GatewayOPCServer)Application["opc_server"];
                if (m_server != null)
                {
                    m_server.Disconnect();
                }
            }
            catch (Exception) { }
        }

		protected void Application_Start(Object sender, EventArgs e)
		{
            StartOPCServer();
            Application["SessionCount"] = 0;
		}

		protected void Application_End(Object sender, EventArgs e)
		{
            StopOPCServer();
		}
		
		protected void Application_Error(Object sender, EventArgs e)
		{
		}

		protected void Session_Start(Object sender, EventArgs e)
		{
			Application.Lock();
			Application["SessionCount"] = (int)Application["SessionCount"] + 1;
			Application.UnLock();	
		}

		protected void Session_End(Object sender, EventArgs e)
		{
			Application.Lock();
			Application["SessionCount"] = (int)Application["SessionCount"] - 1;
			int session_count = (int)Application["SessionCount"];
			Application.UnLock();
			// Tests the count copied inside the lock, so it reflects this session's own decrement
			// rather than a later change.
			if (session_count == 0)
			{
				StopOPCServer();
			}
		}
	}
}
