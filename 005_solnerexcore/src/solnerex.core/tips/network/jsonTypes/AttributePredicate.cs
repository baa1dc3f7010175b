using JsonFx.Json;

namespace solnerex.core.tips.network.jsonTypes
{
    /// A condition of a tip on the attributes of what the player sees.
    public class AttributePredicate
    {
        [JsonName("attributeMask")]
        public AttributeMask attributeMask;
    }
}
