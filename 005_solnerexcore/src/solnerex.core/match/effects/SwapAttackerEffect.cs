/*
 * A JSON effect message naming the attacker that leaves the attack and the unit that takes it
 * over.
 */
using JsonFx.Json;
using phoenix.match;
using solnerex.core.data.JSON;

namespace solnerex.core.match.effects
{
    /// Another unit takes over an attacker's attack.
    [SolnerexJsonEffect]
    public class SwapAttackerEffect : EffectMessage
    {
        [JsonName("oldAttackerID")]
        public EntityID OldAttackerID;

        [JsonName("newAttackerID")]
        public EntityID NewAttackerID;
    }
}
