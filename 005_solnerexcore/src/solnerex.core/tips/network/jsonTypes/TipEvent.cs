using JsonFx.Json;

namespace solnerex.core.tips.network.jsonTypes
{
    /// The event that shows a tip: the name of its resolver in the game's tip registry, and its predicates.
    public class TipEvent
    {
        [JsonName("name")]
        public string Name;

        [JsonName("predicates")]
        public TipPredicates Predicates;
    }
}
