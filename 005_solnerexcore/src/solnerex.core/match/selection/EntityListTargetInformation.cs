using JsonFx.Json;

namespace solnerex.core.match.selection
{
    /// A target of entities: the player picks between the fewest and the most allowed among those listed.
    public class EntityListTargetInformation : TargetInformation
    {
        [JsonName("entityList")]
        public EntityID[] EntityList;

        [JsonName("minToSelect")]
        public int MinToSelect;

        [JsonName("maxToSelect")]
        public int MaxToSelect;
    }
}
