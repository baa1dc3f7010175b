namespace solnerex.core.notifications
{
    /// A notice the server keeps for the player until it is acknowledged; Payload is its message, null when the client can't read it.
    public class Notification
    {
        public Notification(string id, NetworkMessageEvent payload)
        {
            NotificationID = id;
            Payload = payload;
        }

        public string NotificationID { get; private set; }

        public NetworkMessageEvent Payload { get; private set; }
    }
}
