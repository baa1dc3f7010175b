using solnerex.core.attributes;
using solnerex.core.data.composition;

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
