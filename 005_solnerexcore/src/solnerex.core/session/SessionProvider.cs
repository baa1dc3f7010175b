using System;
using solnerex.core.commands;
using solnerex.core.settings.serverSettings;
using solnerex.core.wargServer;
using UnityEngine;

namespace solnerex.core.session
{
    /// The game's message bus to the server: listeners by message type that outlive each session, writes to the live
    /// session, and for each message received, the command its [MessageCommandConstructor] builds, run here. Each change of
    /// a server setting is written to the live session.
    public class SessionProvider : MonoBehaviour
    {
        /// Raised when the session ends, with the reason.
        public sealed class Disconnected : SOLNEREXEvent
        {
            public Disconnected(WargSession.DisconnectReasons reason)
            {
                Reason = reason;
            }

            public WargSession.DisconnectReasons Reason { get; private set; }
        }

        readonly MessageListeners listeners = new MessageListeners();

        public AsyncWargSession Session { get; private set; }

        public bool Initialized { get { return Session != null; } }

        public static SessionProvider Find()
        {
            return Finder.FindOrThrow<SessionProvider>();
        }

        public void Initialize(AsyncWargSession session)
        {
            if (Session == session) return;
            if (Session != null) Session.Received -= received;
            Session = session;
            session.Received += received;
            session.DispatchReceived(); // what came with the login reaches the listeners at once
        }

        public void Terminate(WargSession.DisconnectReasons reason)
        {
            if (Session != null) Session.Disconnect(reason);
        }

        public void AddListener<T>(Action<T> handler) { listeners.Add(handler); }

        public void RemoveListener<T>(Action<T> handler) { listeners.Remove<T>(handler); }

        public void AddListener<T>(Action handler) { listeners.Add<T>(handler); }

        public void RemoveListener<T>(Action handler) { listeners.Remove<T>(handler); }

        public void Write(object message)
        {
            if (Session == null) Debug.LogWarningFormat("No session; dropping {0}", message.GetType().Name);
            else Session.Write(message);
        }

        public void WriteSimpleMessage(string type)
        {
            if (Session == null) Debug.LogWarningFormat("No session; dropping {0}", type);
            else Session.WriteSimpleMessage(type);
        }

        void Awake()
        {
            ServerSettingSender.Changed += serverSettingChanged;
        }

        void OnDestroy()
        {
            ServerSettingSender.Changed -= serverSettingChanged;
        }

        void serverSettingChanged(int key, object value)
        {
            if (Session != null) Session.Write(new SetServerSetting(key, value));
        }

        void Update()
        {
            if (Session != null) Session.DispatchReceived();
        }

        void received(object message)
        {
            if (message is Disconnected)
            {
                Session.Received -= received;
                Session = null;
            }
            listeners.Dispatch(message);
            // A game's messages are the match's: its queues take them, and its delorean runs their commands in order.
            if (message is match.IGameMessage && !(message is match.messages.incoming.PlayerStillInGame)) return;
            Command command;
            try
            {
                command = ReflectionTypeInitializer.CreateMessageCommand(message);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            if (command != null) StartCoroutine(command);
        }
    }
}
