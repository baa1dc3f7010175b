using solnerex.core.match;

namespace phoenix.match
{
    /// The ids of the actions the client treats apart in the match's choices.
    public static class SelectionConstants
    {
        /// A unit's attack, offered among an entity's actions.
        public static readonly AbilityID AttackAbility = new AbilityID("ability.attack");
    }
}
