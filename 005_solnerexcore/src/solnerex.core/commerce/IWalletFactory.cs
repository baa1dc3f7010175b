namespace solnerex.core.commerce
{
    /// Builds the game's wallet data for a source.
    public interface IWalletFactory
    {
        WalletComponent Create(IWalletSource source);
    }
}
