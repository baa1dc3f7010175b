using JsonFx.Json;
using solnerex.core.attributes;
using solnerex.core.match;

namespace solnerex.core.abilities.messages.incoming
{
    /// One ability as the server defines it: its id and attributes.
    public class Ability
    {
        [JsonName("abilityID")]
        public AbilityID AbilityID;

        [JsonName("attributes")]
        public MutableAttributes Attributes = new MutableAttributes();
    }
}
