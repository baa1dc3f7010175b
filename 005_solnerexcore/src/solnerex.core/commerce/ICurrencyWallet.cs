using solnerex.core.data.composition;

namespace solnerex.core.commerce
{
    /// The player's balance of one currency.
    public interface ICurrencyWallet : IVersionedModel
    {
        int CurrencyName { get; }

        int GetValue();
    }
}
