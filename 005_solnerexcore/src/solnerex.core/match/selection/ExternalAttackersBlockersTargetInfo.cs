using JsonFx.Json;

namespace solnerex.core.match.selection
{
    /// An entity a combatant may attack or block.
    public class ExternalAttackersBlockersTargetInfo : TargetInformation
    {
        [JsonName("entity")]
        public EntityID Entity;
    }
}
