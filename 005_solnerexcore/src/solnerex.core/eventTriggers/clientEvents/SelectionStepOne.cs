using solnerex.core.archetypes;

namespace solnerex.core.eventTriggers.clientEvents
{
    /// The player picks an entity of the archetype (any, if null) at the first step of a choice.
    public class SelectionStepOne : ClientEvent
    {
        public ArchetypeID ArchetypeID;
    }
}
