using Opc;

namespace OpcDbGateway
{
    /// <summary>
    /// The site's connection to the gateway's OPC DA server.
    /// </summary>
    public class GatewayOPCServer : Opc.Da.Server
    {
        public GatewayOPCServer(URL url) : base(url)
        {
        }

        /// <summary>
        /// Connects again when the connection is not open.
        /// </summary>
        public void ReconnectIfNeeded()
        {
            if (!IsConnected)
            {
                Connect();
            }
        }
    }
}
