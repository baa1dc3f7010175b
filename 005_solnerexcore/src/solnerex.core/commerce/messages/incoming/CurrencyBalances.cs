using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.incoming
{
    /// The player's balances (the answer to GetWallet, and sent again when one changes).
    [SolnerexJsonMessage]
    public class CurrencyBalances : NetworkMessageEvent
    {
        [JsonName("balances")]
        public Balance[] Balances;

        public class Balance
        {
            [JsonName("currency")]
            public int Currency;

            [JsonName("amount")]
            public int Amount;
        }
    }
}
