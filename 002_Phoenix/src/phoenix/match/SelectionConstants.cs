using solnerex.core.match;

namespace phoenix.match
{
    /// The ids of the actions the client treats apart in the match's choices.
    public static class SelectionConstants
    {
        /// A unit's attack, offered among an entity's actions.
        public static readonly AbilityID AttackAbility = new AbilityID("ability.attack");

        /// A unit's kill (its Killer ability's trigger), offered beside its attack.
        public static readonly AbilityID KillerAbility = new AbilityID("ability.killer");

        /// A unit's block, offered among a defender's actions.
        public static readonly AbilityID BlockAbility = new AbilityID("ability.block");

        /// A relic's attack with the player's units.
        public static readonly AbilityID RelicAttackUnitsAbility = new AbilityID("ability.relicAttackUnits");
    }
}
