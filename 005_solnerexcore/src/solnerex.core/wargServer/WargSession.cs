using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using JsonFx.Json;
using Formatting = Newtonsoft.Json.Formatting;
using JsonException = Newtonsoft.Json.JsonException;
using Newtonsoft.Json.Linq;
using solnerex.core.session;
using solnerex.core.wargServer.authentication;
using Debug = UnityEngine.Debug;

namespace solnerex.core.wargServer
{
    /// A session with the game server: messages written are put as JSON {"type": class name, ...} on the outgoing queue
    /// that the transport takes them from; JSON the transport hands in is read into its message class and reaches the
    /// listeners of its type.
    public class WargSession
    {
        public enum DisconnectReasons
        {
            Reconnect,
            RequestedLogout,
            EulaDeclined,
            MatchmakingPlayWhileNotInMatch,
            DUPLICATE_SESSION,
            SERVER_SHUTDOWN,
            HEARTBEAT_FAIL,
            SERVER_ERROR,
            DATABASE_CONNECTION_ERROR,
        }

        const int AuthenticationTimeoutMilliseconds = 30000;

        readonly MessageListeners listeners = new MessageListeners();
        readonly Queue<string> outgoing = new Queue<string>();
        readonly Stopwatch sinceServerTime = Stopwatch.StartNew();
        readonly Stopwatch latencyClock = new Stopwatch();
        int latencySamples;
        long serverTimeAtStart = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        volatile bool transportOpen = true;

        public bool Connected { get; private set; } = true;

        /// The ways of authenticating that the server offers ("platform", "digest"...), as its welcome named them.
        public ICollection<string> ValidAuthTypes { get; private set; } = new string[0];

        /// The server's version, as its welcome gave it.
        public string Version { get; private set; }

        /// The server's answer to the last authentication; null before one.
        public Authentication Authentication { get; private set; }

        /// The options the server gives the session (names and values), filled in when the session opens.
        public IDictionary<string, string> Options { get; } = new Dictionary<string, string>();

        /// Each message read from the server, after this session's own listeners had it.
        public event Action<object> Received;

        public void AddListener<T>(Action<T> handler) { listeners.Add(handler); }

        public void AddListener<T>(Action handler) { listeners.Add<T>(handler); }

        public void RemoveListener<T>(Action<T> handler) { listeners.Remove<T>(handler); }

        public void RemoveListener<T>(Action handler) { listeners.Remove<T>(handler); }

        public void Write(object message)
        {
            // A message built as {"name": type, "value": {fields}} goes as its fields under that type.
            var named = message as IDictionary<string, object>;
            object name;
            if (named != null && named.TryGetValue("name", out name))
            {
                object value;
                var fields = named.TryGetValue("value", out value) && value != null ? JObject.Parse(JsonWriter.Serialize(value)) : new JObject();
                fields.AddFirst(new JProperty("type", (string)name));
                send(fields);
                return;
            }
            var json = JObject.Parse(JsonWriter.Serialize(message));
            json.AddFirst(new JProperty("type", message.GetType().Name));
            send(json);
        }

        public void WriteSimpleMessage(string type)
        {
            send(new JObject(new JProperty("type", type)));
        }

        /// The server's clock now, from the time its welcome gave and the time elapsed since.
        public WargTime ServerTimeNow()
        {
            return WargTime.FromMilliseconds(serverTimeAtStart + sinceServerTime.ElapsedMilliseconds);
        }

        /// The transport's side: the server's welcome, with its ways of authenticating, its clock and its version.
        public void Welcomed(ICollection<string> validAuthTypes, long serverTime, string version = null)
        {
            ValidAuthTypes = validAuthTypes;
            Version = version;
            serverTimeAtStart = serverTime;
            sinceServerTime.Restart();
        }

        /// Sends the credentials under the given way of authenticating, and waits on the calling thread for the server's answer.
        public void Authenticate(string authType, ICredentials credentials)
        {
            lock (outgoing) Authentication = null;
            var request = new JObject(new JProperty("type", "Authenticate"), new JProperty("authType", authType),
                                      new JProperty("credentials", JObject.Parse(JsonWriter.Serialize(credentials))));
            send(request);
            var waited = Stopwatch.StartNew();
            lock (outgoing)
            {
                while (Authentication == null && transportOpen && waited.ElapsedMilliseconds < AuthenticationTimeoutMilliseconds)
                {
                    Monitor.Wait(outgoing, 100);
                }
                if (Authentication == null) Authentication = Authentication.Errored(transportOpen ? "No answer from the server." : "The connection was closed.");
            }
        }

        /// The transport's side: the server's answer to the authentication.
        public void Authenticated(Authentication authentication)
        {
            lock (outgoing)
            {
                Authentication = authentication;
                Monitor.PulseAll(outgoing);
            }
        }

        /// The transport's side, from any thread: the connection is lost; the listeners hear why when the session is next dispatched.
        public void Lost(DisconnectReasons reason)
        {
            transportOpen = false;
            lock (outgoing) Monitor.PulseAll(outgoing);
            lost(reason);
        }

        protected virtual void lost(DisconnectReasons reason)
        {
            Disconnect(reason);
        }

        /// The average time in milliseconds from a message written to the server's next message.
        public float LatencyAverage { get; private set; }

        /// The transport's side: waits up to the given time for a message to send.
        public bool WaitOutgoing(int milliseconds)
        {
            lock (outgoing)
            {
                return outgoing.Count > 0 || Monitor.Wait(outgoing, milliseconds) && outgoing.Count > 0;
            }
        }

        /// The transport's side: the next message written, as JSON text.
        public bool TryTakeOutgoing(out string json)
        {
            lock (outgoing)
            {
                json = outgoing.Count > 0 ? outgoing.Dequeue() : null;
                return json != null;
            }
        }

        /// The transport's side: a message from the server, read by its "type" and handed to the listeners.
        public void Dispatch(string json)
        {
            object message;
            try
            {
                Type messageType;
                var type = (string)JObject.Parse(json)["type"];
                if (!ReflectionTypeInitializer.TryGetJsonType(type, out messageType))
                {
                    Debug.LogWarningFormat("Ignoring a message of unknown type {0}: {1}", type, json);
                    return;
                }
                message = JsonReader.Deserialize(json, messageType);
            }
            catch (JsonException e)
            {
                Debug.LogErrorFormat("Unreadable message {0}: {1}", json, e.Message);
                return;
            }
            lock (latencyClock)
            {
                if (latencyClock.IsRunning)
                {
                    latencySamples++;
                    LatencyAverage += (latencyClock.ElapsedMilliseconds - LatencyAverage) / latencySamples;
                    latencyClock.Reset();
                }
            }
            dispatch(message);
        }

        /// Ends the session; its listeners (and the provider's) get SessionProvider.Disconnected with the reason.
        public void Disconnect(DisconnectReasons reason)
        {
            if (!Connected) return;
            Connected = false;
            lock (outgoing) outgoing.Clear();
            dispatch(new SessionProvider.Disconnected(reason));
        }

        void dispatch(object message)
        {
            listeners.Dispatch(message);
            if (Received != null) Received(message);
        }

        void send(JObject json)
        {
            if (!Connected)
            {
                Debug.LogWarningFormat("Not connected; dropping {0}", json["type"]);
                return;
            }
            lock (outgoing)
            {
                outgoing.Enqueue(json.ToString(Formatting.None));
                lock (latencyClock) if (!latencyClock.IsRunning) latencyClock.Start();
                Monitor.PulseAll(outgoing);
            }
        }
    }
}
