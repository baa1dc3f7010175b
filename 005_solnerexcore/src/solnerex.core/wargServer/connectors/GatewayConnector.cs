using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using solnerex.core.networking.wargServer;
using UnityEngine;

namespace solnerex.core.wargServer.connectors
{
    /// Where and how the client reaches the game's gateway: its address, the socket's options, the hello it opens with, and the socket's log.
    public class GatewayConnector
    {
        readonly bool noDelay;
        readonly string clientVersion;
        readonly SOLNEREXSystemInfo systemInfo;
        readonly WargSocketLogConfiguration log;

        public GatewayConnector(string hostname, int port, bool noDelay, string clientVersion, SOLNEREXSystemInfo systemInfo, WargSocketLogConfiguration log)
        {
            Hostname = hostname;
            Port = port;
            this.noDelay = noDelay;
            this.clientVersion = clientVersion;
            this.systemInfo = systemInfo;
            this.log = log;
        }

        public string Hostname { get; private set; }
        public int Port { get; private set; }

        /// Opens the TCP socket to the gateway; blocking.
        public TcpClient Open()
        {
            var client = new TcpClient();
            client.NoDelay = noDelay;
            client.Connect(Hostname, Port);
            return client;
        }

        /// The first message on a new socket: the client's version and its system's description.
        public JObject Hello()
        {
            return new JObject(new JProperty("type", "Hello"), new JProperty("clientVersion", clientVersion),
                               new JProperty("systemInfo", JObject.FromObject(systemInfo.Properties)));
        }

        public void Log(LogType type, string format, params object[] args)
        {
            if (!log.Logs(type)) return;
            if (type == LogType.Error) Debug.LogErrorFormat("[gateway] " + format, args);
            else Debug.LogFormat("[gateway] " + format, args);
        }
    }
}
