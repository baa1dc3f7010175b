/*
 * Mirrors the server's pending notifications in a list. Request sends GetNotifications once per
 * connection, and the PendingNotifications answer fills the list and marks the source Initialized.
 * Messages that carry a notification id are added as they arrive. Each change to the list bumps
 * Version so readers can notice it. Acknowledge removes an entry and tells the server, and a
 * Disconnected event clears everything so the next connection asks again.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.notifications.messages.incoming;
using solnerex.core.notifications.messages.outgoing;
using solnerex.core.session;
using UnityEngine;

namespace solnerex.core.notifications
{
    /// Notifications as the server keeps them: asked for with GetNotifications, and each one the server sends as it happens
    /// (a message carrying its notification's id); those autoAcknowledge accepts are acknowledged on arrival.
    public class WargNotificationsSource : INotificationsSource
    {
        readonly SessionProvider sessionProvider;
        readonly Func<Notification, bool> autoAcknowledge;
        readonly List<Notification> all = new List<Notification>();
        bool requested;

        public WargNotificationsSource(SessionProvider sessionProvider, Func<Notification, bool> autoAcknowledge)
        {
            this.sessionProvider = sessionProvider;
            this.autoAcknowledge = autoAcknowledge;
            // The listeners are registered here rather than in Request, so notifications pushed
            // before the first Request are still caught.
            sessionProvider.AddListener<PendingNotifications>(handle);
            sessionProvider.AddListener<NetworkNotificationMessage>(handle);
            sessionProvider.AddListener<SessionProvider.Disconnected>(handle);
        }

        public bool Initialized { get; private set; }

        public ulong Version { get; private set; }

        public IEnumerable<Notification> All { get { return all; } }

        public void Request()
        {
            // If the session is not initialized yet, the call does nothing and leaves requested
            // false, so a later Request must be made.
            if (requested || !sessionProvider.Initialized) return;
            requested = true;
            sessionProvider.WriteSimpleMessage("GetNotifications");
        }

        public void Acknowledge(Notification notification)
        {
            // An unknown or already removed notification sends nothing and leaves Version
            // unchanged, so acknowledging twice reaches the server once.
            if (!all.Remove(notification)) return;
            sessionProvider.Write(new AcknowledgeNotification(notification.NotificationID));
            Version++;
        }

        void handle(PendingNotifications message)
        {
            // An entry whose payload can't be read is still added, with a null payload, so it can
            // still be acknowledged.
            foreach (var entry in message.Notifications) add(entry.ID, read(entry));
            Initialized = true;
            Version++;
        }

        /// The message itself is the notification's: the game's listeners and its acknowledgement name the same object.
        void handle(NetworkNotificationMessage message)
        {
            // A message without an id is an ordinary message, not a notification.
            if (message.NotificationID == null) return;
            add(message.NotificationID, message);
            Version++;
        }

        void add(string id, NetworkMessageEvent payload)
        {
            // Deduplicates by id, so a notification that is both in the pending list and pushed
            // live is kept once.
            if (all.Exists(n => n.NotificationID == id)) return;
            var notification = new Notification(id, payload);
            all.Add(notification);
            // An entry that is auto-acknowledged is removed again at once, so it never shows in
            // All, though Version still rises.
            if (autoAcknowledge != null && autoAcknowledge(notification)) Acknowledge(notification);
        }

        static NetworkMessageEvent read(PendingNotifications.Entry entry)
        {
            Type type;
            // Returns null when there is no payload or when its "type" name has no registered JSON
            // type.
            if (entry.Payload == null || !ReflectionTypeInitializer.TryGetJsonType((string)entry.Payload["type"], out type)) return null;
            try
            {
                return JsonReader.Deserialize(entry.Payload.ToString(), type) as NetworkMessageEvent;
            }
            catch (Exception e)
            {
                Debug.LogWarningFormat("Unreadable notification {0}: {1}", entry.ID, e.Message);
                return null;
            }
        }

        void handle(SessionProvider.Disconnected message)
        {
            all.Clear();
            Initialized = false;
            // Resetting requested lets the next Request after a reconnect send GetNotifications
            // again.
            requested = false;
            Version++;
        }
    }
}
