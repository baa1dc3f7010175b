/// A server message that also comes as a pending notification, kept until the player acknowledges it.
public abstract class NetworkNotificationMessage : NetworkMessageEvent
{
}
