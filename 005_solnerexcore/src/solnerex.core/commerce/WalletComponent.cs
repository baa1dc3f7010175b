using solnerex.core.data.composition;

namespace solnerex.core.commerce
{
    /// The player's wallet as data: the source holding its balances.
    public class WalletComponent : DataComponent
    {
        public WalletComponent(IWalletSource source)
        {
            Source = source;
        }

        public IWalletSource Source { get; private set; }
    }
}
