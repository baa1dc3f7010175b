/// Base of the messages the game server sends over the session.
public abstract class NetworkMessageEvent : SOLNEREXEvent
{
}
