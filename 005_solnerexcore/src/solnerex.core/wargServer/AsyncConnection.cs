using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JsonFx.Json;
using Formatting = Newtonsoft.Json.Formatting;
using JsonException = Newtonsoft.Json.JsonException;
using Newtonsoft.Json.Linq;
using solnerex.core.session;
using solnerex.core.wargServer.authentication;
using solnerex.core.wargServer.connectors;

namespace solnerex.core.wargServer
{
    /// A connection to the game's gateway, one JSON message a line each way, read and written on threads of its own:
    /// opened (Connect), then authenticated (StartAuthenticating); its session carries the game's messages.
    public class AsyncConnection
    {
        /// Idle, then Connecting, Connected; Authenticating, then Offline (authenticated, in no match: AUTHENTICATED)
        /// or LoggedIn (the server answered without accepting: the session's Authentication says why); Closed when the socket closes.
        public enum State
        {
            Idle,
            Connecting,
            Connected,
            Authenticating,
            LoggedIn,
            Offline,
            Closed,
            CONNECTED = Connected,
            AUTHENTICATED = Offline,
        }

        readonly GatewayConnector connector;
        TcpClient client;
        StreamReader reader;
        StreamWriter writer;
        volatile State state = State.Idle;
        volatile bool closing;

        public AsyncConnection(GatewayConnector connector)
        {
            this.connector = connector;
            Session = new AsyncWargSession();
            Session.Received += received;
        }

        public AsyncWargSession Session { get; private set; }

        public State CurrentState { get { return state; } }

        /// Why the gateway refused the connection (e.g. the client's version), if it did.
        public string DeniedReason { get; private set; }

        /// Why the socket could not be opened, if it could not.
        public string Failure { get; private set; }

        /// Opens the socket and exchanges hello and welcome; blocking, run off the engine's thread.
        public void Open()
        {
            state = State.Connecting;
            try
            {
                client = connector.Open();
                var stream = client.GetStream();
                reader = new StreamReader(stream, new UTF8Encoding(false));
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                writeLine(connector.Hello().ToString(Formatting.None));
                var welcome = JObject.Parse(reader.ReadLine() ?? "{}");
                if ((string)welcome["type"] == "ConnectionDenied")
                {
                    DeniedReason = (string)welcome["reason"] ?? "denied";
                    close(State.Closed);
                    return;
                }
                if ((string)welcome["type"] != "Welcome") throw new IOException("Unexpected answer to hello: " + welcome);
                Session.Welcomed(welcome["validAuthTypes"].Select(t => (string)t).ToList(), (long)welcome["serverTime"], (string)welcome["serverVersion"]);
                foreach (var option in (welcome["options"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>()) Session.Options[option.Name] = (string)option.Value;
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is JsonException || e is InvalidOperationException)
            {
                Failure = e.Message;
                connector.Log(LogType.Error, "Could not connect to {0}:{1}: {2}", connector.Hostname, connector.Port, e.Message);
                close(State.Closed);
                return;
            }
            state = State.Connected;
            new Thread(readLoop) { IsBackground = true, Name = "gateway reader" }.Start();
            new Thread(writeLoop) { IsBackground = true, Name = "gateway writer" }.Start();
        }

        /// Authenticates on a thread of its own; CurrentState tells when the server has answered.
        public void StartAuthenticating(IWargAuthenticator authenticator, ICredentials credentials)
        {
            state = State.Authenticating;
            new Thread(() =>
            {
                authenticator.Authenticate(Session, credentials);
                if (Session.Authentication.Succeeded && !closing) state = State.Offline;
                else if (state != State.Closed) close(State.LoggedIn);
            }) { IsBackground = true, Name = "gateway authentication" }.Start();
        }

        void readLoop()
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    connector.Log(LogType.Message, "<- {0}", line);
                    var message = JObject.Parse(line);
                    switch ((string)message["type"])
                    {
                        case "AuthenticationResult":
                            Session.Authenticated(JsonReader.Deserialize<Authentication>(line));
                            break;
                        case "Disconnect":
                            WargSession.DisconnectReasons reason;
                            if (!Enum.TryParse((string)message["reason"], out reason)) reason = WargSession.DisconnectReasons.SERVER_ERROR;
                            lost(reason);
                            return;
                        default:
                            Session.Receive(line);
                            break;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is JsonException)
            {
                if (!closing) connector.Log(LogType.Error, "Reading from the gateway: {0}", e.Message);
            }
            lost(WargSession.DisconnectReasons.HEARTBEAT_FAIL);
        }

        void writeLoop()
        {
            try
            {
                while (!closing)
                {
                    if (!Session.WaitOutgoing(100)) continue;
                    string json;
                    while (Session.TryTakeOutgoing(out json)) writeLine(json);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                if (!closing) connector.Log(LogType.Error, "Writing to the gateway: {0}", e.Message);
            }
        }

        void writeLine(string json)
        {
            connector.Log(LogType.Message, "-> {0}", json);
            writer.WriteLine(json);
        }

        /// The socket closed under the client: the session hears why.
        void lost(WargSession.DisconnectReasons reason)
        {
            if (closing) return;
            close(State.Closed);
            Session.Lost(reason);
        }

        /// The session ended on the client's side (logout, a new login): the socket closes.
        void received(object message)
        {
            if (message is SessionProvider.Disconnected) close(State.Closed);
        }

        void close(State closedState)
        {
            closing = true;
            state = closedState;
            if (client != null) client.Close();
        }
    }
}
