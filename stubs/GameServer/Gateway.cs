// Stand-in for the maker's game gateway: a TCP socket on 127.0.0.1 carrying one JSON message a line each way.
// It welcomes a client of the version it serves (else denies it), authenticates it with a platform token of the
// shared account store or a username and password, and answers the game's messages with the handlers given to On();
// OnLogin() handlers send what the server pushes once a player is in. Their data is the "gateway" section of data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class Gateway
    {
        public const string ClientVersionNoMatch = "com.zalnetecdigital.connection.service.ClientVersionNoMatch";

        public delegate void Handler(Client client, JsonObject message);

        public readonly Accounts Accounts;
        public readonly JsonObject Data;
        readonly Dictionary<string, Handler> handlers = new Dictionary<string, Handler>();
        readonly List<Action<Client>> onLogin = new List<Action<Client>>();
        readonly List<Action<Client>> onLogout = new List<Action<Client>>();
        readonly List<Client> clients = new List<Client>();
        readonly HashSet<string> eulaAccepted = new HashSet<string>();
        TcpListener listener;

        public Gateway(Accounts accounts, string dataFile)
        {
            Accounts = accounts;
            Data = JsonNode.Parse(File.ReadAllText(dataFile))["gateway"].AsObject();
            Cards.Answer(this);
            Social.Answer(this);
            foreach (var id in Data["eula"]["acceptedBy"].AsArray()) eulaAccepted.Add((string)id);
            OnLogin(sendLoginStatus);
            On("GetFeatureStatuses", (client, message) => client.Send("FeatureStatuses", new JsonObject { ["features"] = Data["features"].DeepClone() }));
            On("SetAccountEulaVersion", (client, message) =>
            {
                lock (eulaAccepted) eulaAccepted.Add(client.Account.AccountId);
            });
        }

        /// What a player learns as it logs in: the game it is still in (or none), the message of the day, and whether
        /// it has accepted the current EULA (else its text).
        void sendLoginStatus(Client client)
        {
            var id = client.Account.AccountId;
            client.Send("InMatchStatus", new JsonObject { ["gameID"] = (string)Data["inMatch"][id] });
            client.Send("MessageOfTheDay", Data["motd"].DeepClone().AsObject());
            bool accepted;
            lock (eulaAccepted) accepted = eulaAccepted.Contains(id);
            if (accepted) client.Send("EulaVerified", new JsonObject());
            else client.Send("EulaExpired", new JsonObject { ["eulaContent"] = (string)Data["eula"]["content"] });
        }

        public int Port { get; private set; }

        /// What a client sends after authenticating: its type, and the handler that answers it.
        public void On(string type, Handler handler) { handlers[type] = handler; }

        /// Each message as the server sends it to a client (a service that acts on another's answer listens here).
        public event Action<Client, string, JsonObject> Sent;

        /// What the server sends a client as soon as it has authenticated.
        public void OnLogin(Action<Client> send) { onLogin.Add(send); }

        /// What the server does when an authenticated client's connection ends.
        public void OnLogout(Action<Client> handler) { onLogout.Add(handler); }

        /// The clients connected now.
        public Client[] Clients { get { lock (clients) return clients.ToArray(); } }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(accept);
            Console.WriteLine("Gateway listening at 127.0.0.1:" + Port);
        }

        /// Tells every client the server shuts down, and stops listening.
        public void Stop()
        {
            listener.Stop();
            Client[] open;
            lock (clients) open = clients.ToArray();
            foreach (var client in open) client.Disconnect("SERVER_SHUTDOWN");
        }

        async Task accept()
        {
            while (true)
            {
                TcpClient socket;
                try { socket = await listener.AcceptTcpClientAsync(); }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return; }
                var client = new Client(this, socket);
                lock (clients) clients.Add(client);
                _ = Task.Run(client.Run);
            }
        }

        void authenticate(Client client, JsonObject message)
        {
            var credentials = message["credentials"] as JsonObject ?? new JsonObject();
            Account account;
            string failure = null;
            lock (Accounts)
            {
                switch ((string)message["authType"])
                {
                    case "platform":
                        account = Accounts.ByToken((string)credentials["token"]);
                        if (account == null) failure = "The sign-in token is not valid.";
                        break;
                    case "digest":
                        account = Accounts.Find((string)credentials["username"]);
                        if (account == null || account.Password == null || account.Password != (string)credentials["password"]) failure = "Wrong user name or password.";
                        break;
                    default:
                        client.Send("AuthenticationResult", new JsonObject { ["succeeded"] = false, ["error"] = new JsonObject { ["reason"] = "Unsupported authentication: " + (string)message["authType"] } });
                        return;
                }
            }
            if (failure != null)
            {
                client.Send("AuthenticationResult", new JsonObject { ["succeeded"] = false, ["failure"] = new JsonObject { ["reason"] = failure } });
                return;
            }
            Client[] others;
            lock (clients) others = clients.Where(c => c != client && c.Account == account).ToArray();
            foreach (var other in others) other.Disconnect("DUPLICATE_SESSION");
            client.Account = account;
            Handler accountInfo;
            if (handlers.TryGetValue("RequestAccount", out accountInfo)) accountInfo(client, new JsonObject()); // the account comes with the login
            client.Send("AuthenticationResult", new JsonObject { ["succeeded"] = true, ["accountId"] = account.AccountId, ["username"] = account.Username });
            foreach (var send in onLogin) send(client);
        }

        /// A client's connection: hello and welcome, authentication, then the game's messages.
        public class Client
        {
            readonly Gateway gateway;
            readonly TcpClient socket;
            readonly StreamWriter writer;

            public Client(Gateway gateway, TcpClient socket)
            {
                this.gateway = gateway;
                this.socket = socket;
                writer = new StreamWriter(socket.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            }

            /// The account it authenticated as; null before.
            public Account Account { get; set; }

            public void Send(string type, JsonObject body)
            {
                body["type"] = type;
                var line = body.ToJsonString();
                try { lock (writer) writer.WriteLine(line); }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException) {}
                gateway.Sent?.Invoke(this, type, body);
            }

            /// Tells the client why the server ends its session, and closes the socket.
            public void Disconnect(string reason)
            {
                Send("Disconnect", new JsonObject { ["reason"] = reason });
                socket.Close();
            }

            public void Run()
            {
                try
                {
                    var reader = new StreamReader(socket.GetStream(), new UTF8Encoding(false));
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var message = JsonNode.Parse(line).AsObject();
                        var type = (string)message["type"];
                        if (type == "Hello") hello(message);
                        else if (type == "Authenticate") gateway.authenticate(this, message);
                        else if (Account == null) Send("ServerError", new JsonObject { ["msg"] = "Not authenticated: " + type });
                        else if (gateway.handlers.TryGetValue(type, out var handler)) handler(this, message);
                        else Console.WriteLine("Gateway: no handler for {0} from {1}", type, Account.Username);
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is System.Text.Json.JsonException) {}
                finally
                {
                    lock (gateway.clients) gateway.clients.Remove(this);
                    socket.Close();
                    if (Account != null) foreach (var handler in gateway.onLogout) handler(this);
                }
            }

            void hello(JsonObject message)
            {
                if ((string)message["clientVersion"] != (string)gateway.Data["clientVersion"])
                {
                    Send("ConnectionDenied", new JsonObject { ["reason"] = ClientVersionNoMatch });
                    socket.Close();
                    return;
                }
                Send("Welcome", new JsonObject
                {
                    ["validAuthTypes"] = new JsonArray("platform", "digest"),
                    ["serverTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    ["serverVersion"] = (string)gateway.Data["serverVersion"],
                    ["options"] = gateway.Data["sessionOptions"].DeepClone(),
                });
            }
        }
    }
}
