using solnerex.core.notifications;

namespace phoenix.network
{
    /// Phoenix's rules for the server's notifications.
    public static class PhoenixNotificationHandler
    {
        /// A notification whose message this client can't read has nothing to show it: acknowledge it on arrival.
        public static bool AutoAcknowledge(Notification notification)
        {
            // Only a null payload qualifies; any payload waits to be acknowledged elsewhere.
            return notification.Payload == null;
        }
    }
}
