/*
 * Network message carrying a list of product archetypes read from the "products" field.
 */
using solnerex.core.data.JSON;
using JsonFx.Json;
using System.Collections.Generic;

namespace phoenix.commerce.messages
{
    [SolnerexJsonMessage(false)]
    public class AllProducts : NetworkMessageEvent
    {
        [JsonName("products")]
        public List<Archetype> products;
    }
}
