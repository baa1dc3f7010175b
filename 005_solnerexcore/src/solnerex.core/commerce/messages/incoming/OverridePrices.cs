using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.incoming
{
    /// The prices that stand, for a while, in place of the usual price of single cards.
    [SolnerexJsonMessage]
    public class OverridePrices : NetworkMessageEvent
    {
        [JsonName("prices")]
        public OverridePrice[] Prices;
    }
}
