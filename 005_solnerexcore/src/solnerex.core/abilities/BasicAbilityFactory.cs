using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.match;

namespace solnerex.core.abilities
{
    /// Builds an ability as a composition of its ability component alone.
    public class BasicAbilityFactory : IAbilityFactory
    {
        public AbilityComponent Create(AbilityID abilityID, MutableAttributes attributes)
        {
            return new DataComposition().Add(new AbilityComponent(abilityID, attributes));
        }
    }
}
