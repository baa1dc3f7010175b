using JsonFx.Json;
using phoenix.match;
using solnerex.core.data.JSON;

namespace solnerex.core.match.effects
{
    /// A defender's block is over.
    [SolnerexJsonEffect]
    public class ClearDefendEffect : EffectMessage
    {
        [JsonName("attackerID")]
        public EntityID AttackerID;

        [JsonName("defenderID")]
        public EntityID DefenderID;

        /// The special kind of combat (a CombatEffectType name), or none for a plain one.
        [JsonName("effectType")]
        public string EffectType;
    }
}
