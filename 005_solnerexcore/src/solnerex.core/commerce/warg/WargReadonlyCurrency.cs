/*
 * Holds one currency balance, zero until it is first set; only code in this assembly can write it.
 */
using solnerex.core.data.composition;

namespace solnerex.core.commerce.warg
{
    /// One currency's balance as the server last told it.
    public class WargReadonlyCurrency : VersionedModel, ICurrencyWallet
    {
        int value;

        public WargReadonlyCurrency(int currencyName)
        {
            CurrencyName = currencyName;
        }

        public int CurrencyName { get; private set; }

        public int GetValue()
        {
            return value;
        }

        internal void Set(int value)
        {
            // Skipping equal values keeps Version still when the server sends the same balance
            // again.
            if (this.value == value) return;
            this.value = value;
            markDirty();
        }
    }
}
