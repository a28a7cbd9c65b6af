/*
 * Tests run the site's application and session handlers on a derived instance and check the shared
 * server stored under "opc_server": start connects it and sets "SessionCount" to zero, a second
 * start reuses and reconnects that same object, and ending the last session or the application
 * disconnects it.
 */
using System;
using ASP;
using OpcDbGateway;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Runs the site's handlers on the application object itself, as the host would.
    /// </summary>
    public class GlobalAsaxTests : global_asax
    {
        private GatewayOPCServer SharedServer
        {
            get { return (GatewayOPCServer)Application["opc_server"]; }
        }

        [Fact]
        public void StartConnectsAndSecondStartReconnects()
        {
            Application_Start(this, EventArgs.Empty);
            GatewayOPCServer server = SharedServer;
            Assert.True(server.IsConnected);
            Assert.Equal(0, (int)Application["SessionCount"]);

            // Disconnecting first makes the second start's reconnect visible, and Assert.Same
            // checks that no new server replaced the stored one.
            server.Disconnect();
            Application_Start(this, EventArgs.Empty);
            Assert.Same(server, SharedServer);
            Assert.True(server.IsConnected);
        }

        [Fact]
        public void LastSessionEndDisconnects()
        {
            Application_Start(this, EventArgs.Empty);
            Session_Start(this, EventArgs.Empty);
            Session_Start(this, EventArgs.Empty);

            // With two sessions open, ending one must leave the server connected; only ending the
            // last disconnects it.
            Session_End(this, EventArgs.Empty);
            Assert.True(SharedServer.IsConnected);
            Session_End(this, EventArgs.Empty);
            Assert.False(SharedServer.IsConnected);
        }

        [Fact]
        public void EndDisconnects()
        {
            Application_Start(this, EventArgs.Empty);
            GatewayOPCServer server = SharedServer;
            Application_End(this, EventArgs.Empty);
            Assert.False(server.IsConnected);
        }
    }
}
