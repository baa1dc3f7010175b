/*
 * Raises expand and collapse events for the phone hand based on the match's selection state.
 * Update watches for a new current choice, but only once this game's match queue is empty.
 * onSelectionStarted then decides: custom choices collapse the hand, and entity choices that
 * include no hand card collapse it. Choices limited to hand cards expand it when the stack is
 * empty and the phase allows. The start of the player's turn, and a canceled selection that had
 * picked a hand card, also expand the hand. isEntityInHand does the hand test against the
 * selection timeline's entity list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.account;
using phoenix.enums;

namespace phoenix.match.ui
{
    public class PhoneHandCollapseEvents : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent onHandShouldExpand;
        [SerializeField]
        private UnityEvent onHandShouldCollapse;

        Selection selection;
        MatchQueues matchQueues;
        phoenix.data.CurrentMatch currentMatch;
        ISelectionNode lastSelectionChoice;

        [SerializeField] private float postTurnStartExpandDelaySecs = 0.1f;
        
        
        private void Start()
        {
            Finder.FindOrThrow(out selection);
            // The queues are optional. Without them, or without a selection timeline, Update does
            // nothing.
            Finder.TryFind(out matchQueues);
            Finder.FindOrThrow(out currentMatch);
        }

		private void Update()
		{
			if (matchQueues == null || matchQueues.GetSelectionTimeline() == null)
				return;

            // Pending messages for this game defer the check. A choice is evaluated on the first
            // frame after the queue empties.
            if (matchQueues.GetCount(currentMatch.GameID) > 0)
                return;

            // Each choice is handled once, because lastSelectionChoice is updated only after the
            // choice has been evaluated.
            if ((selection.CurrentChoice == lastSelectionChoice))
                return;

            onSelectionStarted(selection.CurrentChoice);
            lastSelectionChoice = selection.CurrentChoice;
            return;
		}

		public void Input_OnPlayer1TurnStarts()
        {
            // Waits the configured delay, then waits until the stack is empty, then raises the
            // expand event.
            CommandUtil.Execute(new Wait(postTurnStartExpandDelaySecs).Then(new While(()=>matchQueues.GetSelectionTimeline().StackEffects.GetStackCount() > 0)).Then(() => onHandShouldExpand.Invoke()));
        }

        public void OnPlayerCancelingSelectionOfferToStart(ISelectionRoot cancelingOffer)
        {
            IEntityListSelection cancelingSelection = cancelingOffer as IEntityListSelection;
            // Expands only if an earlier pick in the canceled selection was a card in hand.
            if (cancelingSelection != null && cancelingSelection.PreviousSelections.Any(isEntityInHand))
                onHandShouldExpand.Invoke();
        }

        
        private void onSelectionStarted(ISelectionNode currentChoice)
        {
            // A custom choice always collapses the hand, before any entity checks.
            if (selection.CurrentChoice is ICustomChoice)
            {
                onHandShouldCollapse.Invoke();
                return;
            }

            IEntityListSelection entityListSelection = currentChoice as IEntityListSelection;
            if (entityListSelection != null)
            {
                // An entity selection with nothing available leaves the hand as it is.
                if (entityListSelection.AvailableSelections.Count == 0)
                    return;

                if (entityListSelection.AvailableSelections.All(eid => !isEntityInHand(eid)))
                {
                    onHandShouldCollapse.Invoke();
                }
                else if (entityListSelection.AvailableSelections.All(isEntityInHand) &&
                         matchQueues.GetSelectionTimeline().StackEffects.GetStackCount() == 0)
                {
                    // In the PlayerTurn and MainPhase phases the hand expands for any player's
                    // choice. In EndPhase and BattlePhase it expands only when this account is the
                    // active player. Other phases change nothing.
                    switch (matchQueues.GetSelectionTimeline().CurrentPhase)
                    {
                            case Phases.PlayerTurn:
                        case Phases.MainPhase:
                            onHandShouldExpand.Invoke();
                            break;
                        case Phases.EndPhase:
                        case Phases.BattlePhase:
                            if (matchQueues.GetSelectionTimeline().ActivePlayer == currentMatch.SelfAccountID)
                                onHandShouldExpand.Invoke();
                            break;
                    }
                }
            }
        }

        private bool isEntityInHand(EntityID entityID)
        {
            // Returns false instead of failing when any level of the timeline's entity list is
            // missing.
            if (matchQueues == null ||
                matchQueues.GetSelectionTimeline() == null ||
                matchQueues.GetSelectionTimeline().Entities == null ||
                matchQueues.GetSelectionTimeline().Entities.All == null)
                return false;

            var entityComponent = matchQueues.GetSelectionTimeline().Entities.All[entityID];
            if ( entityComponent == null)
                return false;

            // Hand membership is judged from the entity's parent.
            return phoenix.data.EntityUtil.IsHand(entityComponent.Parent);
        }
    }
}
