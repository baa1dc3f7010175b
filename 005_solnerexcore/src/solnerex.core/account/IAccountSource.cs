namespace solnerex.core.account
{
    /// Where the AccountProvider's account comes from; updated each frame by the provider.
    public interface IAccountSource
    {
        void Update();

        /// Asks for the account again.
        void Request();
    }
}
