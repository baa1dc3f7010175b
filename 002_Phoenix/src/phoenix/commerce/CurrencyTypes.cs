namespace phoenix.commerce
{
    /// <summary>Currencies prices are paid in; the int is the wallet's currency name (stones: 400391), the name is what the server parses.</summary>
    public enum CurrencyTypes
    {
        RealCurrency,
        PhoenixBux,
        PhoenixDraftTicket,
        PhoenixForgeTicket,
        /// <summary>
        /// Only this member has an explicit value; the ones above take 0 to 3.
        /// </summary>
        PhoenixStones = 400391
    }
}
