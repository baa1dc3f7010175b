using JsonFx.Json;

/// A server message that also comes as a pending notification, kept until the player acknowledges it.
public abstract class NetworkNotificationMessage : NetworkMessageEvent
{
    /// The id of the notification it is, when it comes as it happens (the pending notifications give theirs apart).
    [JsonName("notificationID")]
    public string NotificationID;
}
