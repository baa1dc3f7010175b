using JsonFx.Json;
using solnerex.core.archetypes;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.incoming
{
    /// The products the store offers: the archetypes that describe them.
    [SolnerexJsonMessage]
    public class AvailableProducts : NetworkMessageEvent
    {
        [JsonName("products")]
        public ArchetypeID[] Products;
    }
}
