namespace solnerex.core.platform.websocket
{
    /// Base class for all messages the Client receives IN; the message's type is the class's name.
    public class TypedMessage
    {
    }
}
