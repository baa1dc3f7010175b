/*
 * Effect message carrying two entity IDs, read from the JSON keys fighter and opponent and handed
 * to InitialCombatantCommand.
 */
using solnerex.core.data.JSON;
using solnerex.core.match;
using JsonFx.Json;

namespace phoenix.match.messages.effects
{
    [SolnerexJsonEffect]
    public class InitialCombatant : EffectMessage
    {
        [JsonName("fighter")]
        public EntityID Fighter;

        [JsonName("opponent")]
        public EntityID Opponent;
        
    }
}
