using solnerex.core.attributes;

namespace solnerex.core.archetypes
{
    /// Builds the game's data composition of an archetype from its attributes; returns the composition's archetype component.
    public interface IArchetypeFactory
    {
        ArchetypeComponent Create(ArchetypeID archetypeID, MutableAttributes attributes);
    }
}
