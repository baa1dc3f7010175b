using JsonFx.Json;
using solnerex.core.archetypes;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.outgoing
{
    /// Asks which products the store offers (all of them when no ids are given); answered with AvailableProducts.
    [SolnerexJsonMessage]
    public class GetAvailableProducts : NetworkMessageEvent
    {
        public GetAvailableProducts(string store, ArchetypeID[] productIDs)
        {
            Store = store;
            ProductIDs = productIDs;
        }

        [JsonName("store")]
        public string Store;

        [JsonName("productIDs")]
        public ArchetypeID[] ProductIDs;
    }
}
