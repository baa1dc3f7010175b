/*
 * Matches only CombatUnselectionStepOne events. An event with no archetype matches any
 * unselection; otherwise its archetype must equal the one given to the trigger.
 */
using solnerex.core.archetypes;
using solnerex.core.eventTriggers.clientEvents;

namespace solnerex.core.eventTriggers.clientTriggers
{
    /// The player takes back a combatant (an attacker or a blocker) already declared.
    public class CombatUnselectionStepOneTrigger : ClientTrigger
    {
        private readonly ArchetypeID archetypeID;

        public CombatUnselectionStepOneTrigger(ArchetypeID archetypeID)
        {
            this.archetypeID = archetypeID;
        }

        protected override bool matches(ClientEvent clientEvent)
        {
            var unselection = clientEvent as CombatUnselectionStepOne;
            // For example, an awaited event for archetype A matches a trigger built with A but not
            // one built with B.
            return unselection != null && (unselection.ArchetypeID == null || unselection.ArchetypeID.Equals(archetypeID));
        }
    }
}
