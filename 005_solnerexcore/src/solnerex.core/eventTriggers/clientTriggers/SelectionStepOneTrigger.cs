/*
 * Matches only SelectionStepOne events, and only by archetype: an event with a null archetype
 * matches any pick, otherwise the event's archetype must equal the trigger's.
 */
using solnerex.core.archetypes;
using solnerex.core.eventTriggers.clientEvents;
using solnerex.core.match;

namespace solnerex.core.eventTriggers.clientTriggers
{
    /// The player picks an entity at the first step of a choice.
    public class SelectionStepOneTrigger : ClientTrigger
    {
        private readonly ArchetypeID archetypeID;
        private readonly EntityID entityID;

        public SelectionStepOneTrigger(ArchetypeID archetypeID, EntityID entityID)
        {
            this.archetypeID = archetypeID;
            this.entityID = entityID;
        }

        protected override bool matches(ClientEvent clientEvent)
        {
            var stepOne = clientEvent as SelectionStepOne;
            // An event for archetype A therefore answers whichever entity of A the player picks
            // first, since the responder drops the event once it matches.
            return stepOne != null && (stepOne.ArchetypeID == null || stepOne.ArchetypeID.Equals(archetypeID));
        }
    }
}
