using JsonFx.Json;

namespace solnerex.core.match
{
    /// The entities chosen for one target of an ability.
    public class EntityListTargetResponse
    {
        [JsonName("entityList")]
        public EntityID[] EntityList;
    }
}
