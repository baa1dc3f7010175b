using JsonFx.Json;
using solnerex.core.archetypes;
using solnerex.core.wargServer;

namespace solnerex.core.commerce.messages.incoming
{
    /// One card's buy or sell price until EndTime (0: no end), for the first Quantity copies when selling.
    public class OverridePrice
    {
        public enum OverrideType
        {
            Buy,
            Sell
        }

        [JsonName("buySell")]
        public OverrideType BuySell;

        [JsonName("archetypeID")]
        public ArchetypeID ArchetypeID;

        [JsonName("price")]
        public int? Price;

        [JsonName("quantity")]
        public int Quantity;

        [JsonName("endTime")]
        public long EndTimeMilliseconds;

        [JsonIgnore]
        public WargTime EndTime
        {
            get { return WargTime.FromMilliseconds(EndTimeMilliseconds); }
        }
    }
}
