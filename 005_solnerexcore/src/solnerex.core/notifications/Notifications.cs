/*
 * Wraps whichever INotificationsSource it is given so the rest of the game can read notifications
 * before any source exists. Until SetSource is called, it reports not initialized, version 0 and
 * an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.notifications
{
    /// The player's pending notifications, as its source has them.
    public class Notifications : MonoBehaviour, IAsyncData, IVersionedModel
    {
        INotificationsSource source;

        public bool Initialized { get { return source != null && source.Initialized; } }

        public ulong Version { get { return source == null ? 0 : source.Version; } }

        public IEnumerable<Notification> All { get { return source == null ? Enumerable.Empty<Notification>() : source.All; } }

        public void SetSource(INotificationsSource source)
        {
            this.source = source;
            // Asks for the notifications as soon as the source is attached, so callers need not
            // call Request themselves.
            source.Request();
        }

        public void Request()
        {
            if (source != null) source.Request();
        }

        public void Acknowledge(Notification notification)
        {
            source.Acknowledge(notification);
        }

        /// Acknowledges the notification carrying this message.
        public void Acknowledge(object payload)
        {
            // ToList copies the matches first, because acknowledging removes entries from the list
            // that All may be enumerating. Matching is by reference, so a null payload matches
            // every notification whose payload could not be read.
            foreach (var notification in All.Where(n => n.Payload == payload).ToList()) Acknowledge(notification);
        }
    }
}
