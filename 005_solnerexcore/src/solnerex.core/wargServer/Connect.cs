using System.Collections;
using System.Threading;
using solnerex.core.commands;
using solnerex.core.wargServer.connectors;

namespace solnerex.core.wargServer
{
    /// Opens the connection to the gateway; ErrorReason is the gateway's reason when it refused the client, Error the text shown when it could not be reached.
    public class Connect : Command
    {
        readonly AsyncConnection connection;
        readonly GatewayConnector connector;

        public Connect(AsyncConnection connection, GatewayConnector connector)
        {
            this.connection = connection;
            this.connector = connector;
        }

        public string Error { get; private set; }
        public string ErrorReason { get; private set; }

        protected override IEnumerator execute()
        {
            var opening = new Thread(connection.Open) { IsBackground = true, Name = "gateway connect" };
            opening.Start();
            while (opening.IsAlive) yield return null;
            ErrorReason = connection.DeniedReason;
            if (connection.Failure != null)
            {
                Error = L.LT("login.connectionFailed", connector.Hostname, connector.Port, connection.Failure);
            }
        }
    }
}
