/*
 * Tutorial condition that holds while the current choice is an entity list with at least one
 * available selection that is not a card in Player1's hand. Entities missing from the selection
 * timeline count as outside the hand. An empty list, or a choice of another type, does not satisfy
 * the condition.
 */
using solnerex.core.eventTriggers.conditional;
using solnerex.core;
using solnerex.core.match.selection;
using System.Linq;
using solnerex.core.match;
using phoenix.match;

namespace phoenix.eventTriggers.conditional
{
    public class NotAttackedWithAllAvailable : ConditionalState
    {
        public NotAttackedWithAllAvailable()
        {
        }

        public override bool Satisfied()
        {
            Selection currentSelection = Finder.FindOrThrow<Selection>();
            PhoenixEntities all = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline().Entities;

            return currentSelection.CurrentChoice is IEntityListSelection && ((IEntityListSelection)currentSelection.CurrentChoice).AvailableSelections.Any((EntityID e) => !entityIsCardInPlayerHand(e, all));
        }

        private static bool entityIsCardInPlayerHand(EntityID entityID, PhoenixEntities all)
        {
            EntityComponent entity;
            if (!all.All.TryGetValue(entityID, out entity))
            {
                return false;
            }

            return entity.Parent == all.Player1.Hand;
        }
    }
}
