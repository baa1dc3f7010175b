namespace solnerex.core.data.async
{
    /// Data a provider loads on request; Initialized once it is there.
    public interface IAsyncData
    {
        bool Initialized { get; }

        void Request();
    }
}
