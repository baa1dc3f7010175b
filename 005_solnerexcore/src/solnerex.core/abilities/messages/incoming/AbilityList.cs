using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.abilities.messages.incoming
{
    /// The abilities the server defines, its answer to GetAbilities.
    [SolnerexJsonMessage(false)]
    public class AbilityList : NetworkMessageEvent
    {
        [JsonName("abilities")]
        public Ability[] Abilities;
    }
}
