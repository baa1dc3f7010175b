using solnerex.core.data.async;
using solnerex.core.data.composition;

namespace solnerex.core.commerce
{
    /// Where the WalletProvider's balances come from.
    public interface IWalletSource : IAsyncData, IVersionedModel
    {
        ICurrencyWallet Get(int currencyName);

        WalletComponent Wallet { get; }
    }
}
