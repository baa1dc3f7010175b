namespace solnerex.core.platform.websocket
{
    /// Handles the messages of one type.
    public delegate void TypedHandler<T>(T msg) where T : TypedMessage;

    /// Takes in the messages received, from any thread.
    public interface IMessageDispatcher
    {
        /// <summary>
        /// Implementations must accept this from any thread, not only the main one.
        /// </summary>
        void QueueMessage(TypedMessage msg);
    }
}
