using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.match;

namespace phoenix.match.messages.effects
{
    [SolnerexJsonEffect]
    public class HealEffect : EffectMessage
    {
        /// <summary>
        /// The amount to heal.
        /// </summary>
        [JsonName("amt")] public int Amount;

        /// <summary>
        /// The entity to heal.
        /// </summary>
        [JsonName("target")] public EntityID Target;
    }
}
