using solnerex.core.archetypes;
using solnerex.core.eventTriggers.clientEvents;

namespace phoenix.eventTriggers.clientEvents
{
    /// The player picks an entity of the archetype (any, if null) for a choice that began with an entity of the prior archetype (any, if null).
    public class PhoenixSelectionStepTwo : ClientEvent
    {
        /// <summary>
        /// Null means any prior archetype matches in PhoenixSelectionStepTwoTrigger.
        /// </summary>
        public ArchetypeID PriorArchetypeID;

        public ArchetypeID ArchetypeID;
    }
}
