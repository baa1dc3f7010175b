/*
 * Makes the selection for an initial-combatant message: it waits until a
 * MultipleSelectionWithTargetsNode is offered, then selects the fighter, advances, and selects the
 * opponent.
 */
using solnerex.core.commands;
using solnerex.core.match.selection;

namespace phoenix.match.commands.message
{
    public class InitialCombatantCommand : Command
    {
        readonly messages.effects.InitialCombatant effect;

        public InitialCombatantCommand(messages.effects.InitialCombatant effect)
        {
            this.effect = effect;
        }

        protected override System.Collections.IEnumerator execute()
        {
            Selection selection = Selection.Get();
            
            // There is no timeout; the command stays suspended until such an offer appears.
            while (!(selection.CurrentOffer is MultipleSelectionWithTargetsNode))
            {
                yield return null;
            }
            IEntityListSelection choice = selection.CurrentChoice as IEntityListSelection;
            // If the fighter is not selectable nothing is chosen; if the opponent is unavailable
            // after advancing, only the fighter is chosen.
            if (choice != null && choice.AvailableSelections.Contains(effect.Fighter))
            {
                choice.Select(effect.Fighter);
                choice.Root.Advance();
                choice = selection.CurrentChoice as IEntityListSelection;
                if (choice != null && choice.AvailableSelections.Contains(effect.Opponent))
                {
                    choice.Select(effect.Opponent);
                    choice.Root.Advance();
                }
            }
        }
    }
}
