/*
 * Uses a currency type's underlying enum integer as its attribute key.
 */
using solnerex.core.commerce;

namespace phoenix.commerce
{
    public static class CurrencyUtil
    {
        public static int GetAttributeKeyForCurrency(CurrencyTypes currencyType)
        {
            return (int)currencyType;
        }
    }
}
