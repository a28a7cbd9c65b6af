// Stand-in for the OPC .NET API. Its DA client reaches the server over COM, and these machines
// have none, so this holds only the members that the site calls: a connection is opened by
// checking the address, and no server is reached.
using System;

namespace Opc
{
    /// <summary>
    /// A server address, such as opcda://host/ServerName.
    /// </summary>
    public class URL
    {
        public string Scheme;
        public string Path;

        public URL(string url)
        {
            int scheme = url.IndexOf("://");
            Scheme = scheme < 0 ? "" : url.Substring(0, scheme);
            int slash = url.IndexOf('/', scheme < 0 ? 0 : scheme + 3);
            Path = slash < 0 ? "" : url.Substring(slash + 1);
        }
    }
}

namespace Opc.Da
{
    /// <summary>
    /// A connection to an OPC DA server.
    /// </summary>
    public class Server
    {
        private URL m_url;
        private bool m_connected;

        public Server(URL url)
        {
            m_url = url;
        }

        public bool IsConnected
        {
            get { return m_connected; }
        }

        public void Connect()
        {
            if (!string.Equals(m_url.Scheme, "opcda", StringComparison.OrdinalIgnoreCase) || m_url.Path == "")
            {
                throw new ArgumentException("not an OPC DA server address");
            }
            m_connected = true;
        }

        public void Disconnect()
        {
            m_connected = false;
        }
    }
}
