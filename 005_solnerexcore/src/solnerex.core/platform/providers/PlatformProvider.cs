/*
 * Handles two jobs for the platform: signing in over HTTP and a live WebSocket. GetToken and
 * GetGuestToken POST credentials and store the returned token in a static field shared by every
 * instance. Connect opens the socket on a background task, which receives frames, parses them by
 * their "type" name and queues them on the dispatcher. The coroutine started in Awake then hands
 * them to handlers such as onRoster, which splits the roster into Friends and Invitations. Update
 * asks for the roster once per connection and pings every 30 seconds. All outgoing messages go
 * through send, which chains them so they go out one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JsonFx.Json;
using Newtonsoft.Json.Linq;
using solnerex.core.platform.authentication;
using solnerex.core.platform.websocket;
using solnerex.core.platform.websocket.incoming;
using solnerex.core.platform.websocket.outgoing;
using UnityEngine;
using UnityEngine.Networking;

namespace solnerex.core.platform.providers
{
    /// The platform: the account's token, and the socket that carries the friend roster and invitations.
    public class PlatformProvider : MonoBehaviour
    {
        /// <summary>
        /// The interval is in seconds of Time.time. For example, a connection seen at time 5 pings
        /// at 5, then at 35, then at 65.
        /// </summary>
        const float PingInterval = 30f;

        /// <summary>
        /// Static, so the token survives Disconnect(false) and new instances. ClearToken replaces
        /// it with an empty token, whose IsValid() is false.
        /// </summary>
        static PlatformToken token = new PlatformToken();
        static Dictionary<string, Type> incomingTypes;

        /// <summary>
        /// Besides dispatching messages, it is also the lock object that guards the sending chain.
        /// </summary>
        readonly TypedMessageDispatcher dispatcher = new TypedMessageDispatcher();
        ClientWebSocket socket;
        /// <summary>
        /// Volatile because it is written by the connect task and read by Update on the main
        /// thread.
        /// </summary>
        volatile bool opened;
        /// <summary>
        /// Each send is chained onto this task, because a ClientWebSocket allows only one SendAsync
        /// in progress at a time.
        /// </summary>
        Task sending = Task.CompletedTask;
        float nextPing;
        /// <summary>
        /// Reset by Connect so that each new connection asks for the roster again.
        /// </summary>
        bool rosterRequested;

        public static PlatformToken Token { get { return token; } }
        public static string TokenString { get { return token.Value; } }

        public RosterList Friends { get; private set; }
        public RosterList Invitations { get; private set; }

        public bool Connected { get { return opened && socket.State == WebSocketState.Open; } }

        void Awake()
        {
            Friends = new RosterList();
            Invitations = new RosterList();
            dispatcher.AddHandler<Roster>(onRoster);
            StartCoroutine(dispatcher.DispatchMessages());
        }

        void OnDestroy()
        {
            dispatcher.Dispose();
            if (socket != null) socket.Abort();
        }

        void Update()
        {
            if (Connected && !rosterRequested)
            {
                rosterRequested = true;
                send(new GetInvitations());
            }
            if (Connected && Time.time >= nextPing)
            {
                nextPing = Time.time + PingInterval;
                send(new Ping());
            }
        }

        /// POSTs the username and password to the platform's URL; on success the answer is the token.
        public IEnumerator GetToken(string url, string username, string password, Action<ApiStatus, AuthResponseError> callback)
        {
            // Returns a coroutine that does nothing until it is run, for example with
            // StartCoroutine.
            return requestToken(url, new Dictionary<string, string> { { "username", username }, { "password", password } }, callback);
        }

        /// POSTs the device's id to the platform's guest URL; the answer is the token of the device's guest account.
        public IEnumerator GetGuestToken(string url, string deviceId, Action<ApiStatus, AuthResponseError> callback)
        {
            return requestToken(url, new Dictionary<string, string> { { "deviceId", deviceId } }, callback);
        }

        public static void ClearToken()
        {
            token = new PlatformToken();
        }

        /// Closes the platform socket; clearToken also forgets the account's token.
        public void Disconnect(bool clearToken)
        {
            // Aborting stops the socket's Open state, which ends the receive loop.
            if (socket != null) socket.Abort();
            socket = null;
            opened = false;
            if (clearToken) ClearToken();
        }

        IEnumerator requestToken(string url, Dictionary<string, string> body, Action<ApiStatus, AuthResponseError> callback)
        {
            var post = new UnityWebRequest(url);
            post.method = "POST";
            post.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body.ToJSON()));
            post.downloadHandler = new DownloadHandlerBuffer();
            // Outcomes: a transport error gives STATUS_UNKNOWN with no error. A 200 replaces the
            // token with the parsed body. Any other code gives its ApiStatus and, when the body
            // parses, an AuthResponseError.
            yield return post.Send();
            if (post.isError)
            {
                callback(ApiStatus.STATUS_UNKNOWN, null);
            }
            else if (post.responseCode == (long)ApiStatus.STATUS_OK)
            {
                token = post.downloadHandler.text.Deserialize<PlatformToken>();
                callback(ApiStatus.STATUS_OK, null);
            }
            else
            {
                // Enum.IsDefined needs a value of the enum's underlying int type, hence the cast
                // from long. For example, 403 maps to STATUS_FORBIDDEN, while 500 gives
                // STATUS_UNKNOWN.
                var status = Enum.IsDefined(typeof(ApiStatus), (int)post.responseCode) ? (ApiStatus)(int)post.responseCode : ApiStatus.STATUS_UNKNOWN;
                AuthResponseError error = null;
                try { error = post.downloadHandler.text.Deserialize<AuthResponseError>(); } catch (Exception) {}
                callback(status, error);
            }
        }

        /// Opens the socket to the platform server for this client, signed in with the token.
        public void Connect(string server, string client)
        {
            socket = new ClientWebSocket();
            opened = false;
            rosterRequested = false;
            // The socket is captured locally so the task keeps working on this socket even if the
            // field is replaced.
            var ws = socket;
            // For example, server "S/" and client "c" give "S/c?token=…" with the token
            // URL-escaped. A missing token sends an empty one.
            var uri = new Uri(server.TrimEnd('/') + "/" + client + "?token=" + Uri.EscapeDataString(TokenString ?? string.Empty));
            Task.Run(async () =>
            {
                try
                {
                    await ws.ConnectAsync(uri, CancellationToken.None);
                    // The flag is set only if this socket is still the current one, so a late
                    // connection from a socket that was replaced does not mark the provider open.
                    opened = ws == socket;
                    await receive(ws);
                }
                catch (Exception e)
                {
                    // Any failure to connect or receive is only logged; nothing retries.
                    Debug.LogWarning("Platform socket closed: " + e.Message);
                }
            });
        }

        public void AddFriend(string emailOrScreenname) { send(new CreateInvitation(emailOrScreenname)); }
        public void AcceptFriendInvite(string accountID) { send(new AcceptInvitation(accountID)); }
        /// <summary>
        /// The username is looked up in the matching list. When the account is not listed, the
        /// account id itself is sent.
        /// </summary>
        public void DeclineFriendInvite(string accountID) { send(new RemoveInvitation(usernameOf(Invitations, accountID))); }
        public void RemoveFriend(string accountID) { send(new RemoveInvitation(usernameOf(Friends, accountID))); }

        public void AddHandler<T>(TypedHandler<T> handler) where T : TypedMessage { dispatcher.AddHandler(handler); }
        public void RemoveHandler<T>(TypedHandler<T> handler) where T : TypedMessage { dispatcher.RemoveHandler(handler); }

        static string usernameOf(RosterList list, string accountID)
        {
            var entry = list.Entries.FirstOrDefault(e => e.AccountId == accountID);
            return entry != null ? entry.Username : accountID;
        }

        void onRoster(Roster roster)
        {
            // A roster without a Friends array is treated as empty. Each entry goes to exactly one
            // list, by whether its Status is Friend.
            var entries = roster.Friends ?? new RosterEntry[0];
            Friends.update(entries.Where(e => e.Status == RosterEntry.Friend));
            Invitations.update(entries.Where(e => e.Status != RosterEntry.Friend));
        }

        void send(OutgoingWebSocketMessage msg)
        {
            // Messages sent while disconnected, or without a valid token when one is needed, are
            // dropped with a warning and not queued.
            if (!Connected)
            {
                Debug.LogWarning("Platform socket is not connected; not sending " + msg.Type);
                return;
            }
            if (msg.RequiresAuthentication && !Token.IsValid())
            {
                Debug.LogWarning("No platform token; not sending " + msg.Type);
                return;
            }
            var bytes = Encoding.UTF8.GetBytes(JsonWriter.Serialize(msg));
            var ws = socket;
            lock (dispatcher)
            {
                // The lock makes reading and replacing the chain one atomic step. ContinueWith
                // runs whether or not the previous send failed, so one failed send does not block
                // later ones.
                sending = sending.ContinueWith(_ => ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)).Unwrap();
            }
        }

        async Task receive(ClientWebSocket ws)
        {
            // A message larger than the 8192-byte buffer arrives over several ReceiveAsync calls.
            // It is collected in text until EndOfMessage.
            var buffer = new byte[8192];
            var text = new StringBuilder();
            while (ws.State == WebSocketState.Open)
            {
                var result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                // A close frame ends the loop, and with it the background task.
                if (result.MessageType == WebSocketMessageType.Close) break;
                text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                if (!result.EndOfMessage) continue;
                var message = parse(text.ToString());
                text.Clear();
                // Messages of unknown type are skipped.
                if (message != null) ((IMessageDispatcher)dispatcher).QueueMessage(message);
            }
        }

        /// The incoming message of the class named by its type, filled from its body.
        static TypedMessage parse(string json)
        {
            // Expects an envelope of the form {"type": name, "body": {...}}. When the body is
            // missing, "{}" is parsed instead, so the message gets default field values.
            var envelope = JObject.Parse(json);
            var typeName = (string)envelope["type"];
            if (incomingTypes == null)
            {
                // Built on first use: every concrete TypedMessage subclass in that assembly, keyed
                // by its simple class name. When two classes share a name, the first one found
                // wins.
                incomingTypes = typeof(TypedMessage).Assembly.GetTypes()
                    .Where(t => typeof(TypedMessage).IsAssignableFrom(t) && !t.IsAbstract)
                    .GroupBy(t => t.Name)
                    .ToDictionary(g => g.Key, g => g.First());
            }
            Type type;
            if (typeName == null || !incomingTypes.TryGetValue(typeName, out type))
            {
                Debug.LogWarning("Unknown platform message: " + json);
                return null;
            }
            var body = envelope["body"];
            return (TypedMessage)JsonReader.Deserialize(body != null ? body.ToString() : "{}", type);
        }
    }
}
