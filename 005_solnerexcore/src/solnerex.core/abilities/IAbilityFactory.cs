using solnerex.core.attributes;
using solnerex.core.match;

namespace solnerex.core.abilities
{
    /// Builds the data composition of an ability; returns the composition's ability component.
    public interface IAbilityFactory
    {
        AbilityComponent Create(AbilityID abilityID, MutableAttributes attributes);
    }
}
