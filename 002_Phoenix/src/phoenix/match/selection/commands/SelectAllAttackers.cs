/*
 * Command that yields a PreemptiveAttack over every entity in the current entity-list choice that
 * could pick the attack ability next.
 */
using System.Collections;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.selection;
using phoenix.match.selection.preemptiveAttack;

namespace phoenix.match.selection.commands
{
    public class SelectAllAttackers : Command
    {
        private Selection selection;

        public SelectAllAttackers()
        {
            Finder.FindOrThrow(out this.selection);
        }

        protected override IEnumerator execute()
        {
            IEntityListSelection entityChoice = this.selection.CurrentChoice as IEntityListSelection;
            if (entityChoice == null)
            {
                // Without an entity-list choice there is nothing to attack with, so the command
                // ends without yielding.
                yield break;
            }

            // Where is deferred, so PeekNode and the ability check run only when the sequence is
            // enumerated, not here.
            var entitiesThatCanAttack = entityChoice.AvailableSelections.Where((EntityID entity) =>
            {
                // An entity counts as an attacker when the node it leads to is an action selection
                // offering an ability whose ActionID equals SelectionConstants.AttackAbility.
                IActionSelection choice = entityChoice.PeekNode(entity) as IActionSelection;
                return choice != null &&
                       choice.AvailableAbilities.Any(ability => ability.ActionID == SelectionConstants.AttackAbility);
            });

            yield return new PreemptiveAttack(entitiesThatCanAttack);
        }
    }
}
