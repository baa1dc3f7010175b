/// Base of the events raised on the framework's buses (the session's messages, input events).
public abstract class SOLNEREXEvent
{
    public delegate void Handler<T>(T evt) where T : SOLNEREXEvent;
}
