/*
 * Command that tries to unselect every entity already picked in the current entity-list choice,
 * running one TryUnselectEntity at a time and passing each command's steps up.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.selection;
using System.Collections;
using System.Collections.Generic;

namespace phoenix.match.selection.commands
{
    public class UnselectAllAttackers : Command
    {
        private Selection selection;

        public UnselectAllAttackers()
        {
            Finder.FindOrThrow(out this.selection);
        }

        protected override IEnumerator execute()
        {
            IEntityListSelection entityChoice = this.selection.CurrentChoice as IEntityListSelection;
            if (entityChoice == null)
            {
                yield break;
            }

            // A snapshot, so the loop walks the selections as they were at the start even if each
            // unselect changes the choice.
            List<EntityID> entitiesToUnselect = new List<EntityID>(entityChoice.PreviousSelections);

            foreach (EntityID entityToUnselect in entitiesToUnselect)
            {
                TryUnselectEntity unselectCommand = new TryUnselectEntity(entityToUnselect);
                // Each command's Status is not read, so an entity that cannot be unselected stays
                // selected and the loop moves on.
                while(unselectCommand.MoveNext()) { yield return unselectCommand.Current; }
            }
        }
    }
}
