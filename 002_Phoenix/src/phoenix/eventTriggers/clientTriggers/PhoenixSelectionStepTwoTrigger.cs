/*
 * Matches a selection's second step against the archetypes given at construction. An event fits
 * when it is a PhoenixSelectionStepTwo and each of its two archetype IDs is either null, acting as
 * a wildcard, or equal to the trigger's.
 */
using phoenix.eventTriggers.clientEvents;
using solnerex.core.archetypes;
using solnerex.core.eventTriggers.clientEvents;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.match;

namespace phoenix.eventTriggers.clientTriggers
{
    /// The player picks an entity at a later step of a choice (a target for the entity picked first).
    public class PhoenixSelectionStepTwoTrigger : ClientTrigger
    {
        private readonly ArchetypeID priorArchetypeID;
        private readonly ArchetypeID archetypeID;
        private readonly EntityID entityID;

        public PhoenixSelectionStepTwoTrigger(ArchetypeID priorArchetypeID, ArchetypeID archetypeID, EntityID entityID)
        {
            this.priorArchetypeID = priorArchetypeID;
            this.archetypeID = archetypeID;
            this.entityID = entityID;
        }

        protected override bool matches(ClientEvent clientEvent)
        {
            var stepTwo = clientEvent as PhoenixSelectionStepTwo;
            // The wildcard sits on the event's side, so an event carrying (null, X) matches a
            // trigger built with (A, X) for any A.
            return stepTwo != null && (stepTwo.PriorArchetypeID == null || stepTwo.PriorArchetypeID.Equals(priorArchetypeID)) &&
                (stepTwo.ArchetypeID == null || stepTwo.ArchetypeID.Equals(archetypeID));
        }
    }
}
