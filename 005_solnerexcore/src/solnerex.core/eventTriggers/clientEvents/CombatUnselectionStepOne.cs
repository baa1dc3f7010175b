using solnerex.core.archetypes;

namespace solnerex.core.eventTriggers.clientEvents
{
    /// The player takes back a combatant of the archetype (any, if null).
    public class CombatUnselectionStepOne : ClientEvent
    {
        public ArchetypeID ArchetypeID;
    }
}
