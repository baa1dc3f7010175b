/*
 * Holds the selection steps shared by the input states. These cancel back to the start of an
 * offer, play predicted commands for dragged hand or deck cards, and auto-select when only one
 * ability or target is possible. When a choice is ambiguous, they open a picker or reveal dialog
 * and send PlaymatInput back to awaiting a press. Every step reads the current Selection and acts
 * on its CurrentChoice or CurrentOffer. Several steps re-read CurrentChoice after an Advance,
 * because advancing replaces it.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using phoenix.data;
using phoenix.eventTriggers;
using phoenix.eventTriggers.outTriggers;
using phoenix.match.clickanddrag;
using phoenix.match.delorean;
using phoenix.match.prediction;
using phoenix.match.selection.withActions;
using phoenix.match.ui;
using phoenix.util;


namespace phoenix.match.selection.input
{


	public static class PlaymatSelections
	{
		internal static void CancelToStart(bool cancelSelectionToStart = true)
		{
			Command cmd = GetCancelToStartCommand(cancelSelectionToStart);

			CommandUtil.Execute(cmd);
		}

		internal static Command GetCancelToStartCommand( bool cancelSelectionToStart = true )
		{
			// Starts from an empty action so that a command is returned even when there is nothing
			// to rewind or cancel.
			System.Collections.IEnumerator command = new AtomicAction( () => {} );
			Selection selection = Finder.FindOrThrow<Selection>();

			// With an open offer, predictions are rewound and the offer is cancelled. Without one,
			// only the recorded predictions are rewound, if there are any.
			if( selection.CurrentOffer != null )
			{
				command = command.Then( rewindThenCancel( selection, cancelSelectionToStart ) );
			}
			else
			{
				Command cmd = Finder.FindOrThrow<PrescienceAuthority>().GetRewindCommandAndClear();

				if( cmd != null )
				{
					command = command.Then( cmd );
				}
			}


			return command.AsCommand();
		}

		/// <summary>
		/// Yields in order: the prediction rewind, then the cancel trigger signal. The drag is
		/// cleared last, after both have run.
		/// </summary>
		private static System.Collections.IEnumerator rewindThenCancel( Selection selection, bool cancelSelectionToStart )
		{
			Command rewindPredictions = Finder.FindOrThrow<PrescienceAuthority>().GetRewindCommandAndClear();

			if( rewindPredictions != null )
			{
				yield return rewindPredictions;
			}

			// When this is false, the coroutine only rewinds and clears the drag, and the offer
			// stays as it is.
			if( cancelSelectionToStart )
			{
				PhoneHandCollapseEvents phoneHandCollapser = Finder.TryFind<PhoneHandCollapseEvents>();
				if( phoneHandCollapser != null )
				{
					phoneHandCollapser.OnPlayerCancelingSelectionOfferToStart( selection.CurrentOffer );
				}

				// Runs after the hand-collapse notification, which still receives the offer before
				// it is cancelled.
				SelectionUtil.CancelToStart( selection.CurrentOffer );

				CancelClickTrigger trigger = new CancelClickTrigger();
				ClientEventResponder eventResponder = Finder.FindOrThrow<ClientEventResponder>();

				yield return eventResponder.SignalTrigger( trigger );
			}
			
			// Runs in both branches. A DragEntity loop that sees DraggedCard go null treats its
			// drag as cancelled.
			Finder.FindOrThrow<phoenix.match.clickanddrag.ClickAndDrag>().DraggedCard = null;
		}
		
		/// <summary>
		/// Runs only for a card dragged out of the hand or deck, and does nothing otherwise.
		/// </summary>
		internal static void PredictPlay(Vector3 velocity)
		{
			ClickAndDrag clickAndDrag = Finder.FindOrThrow<ClickAndDrag>();
			
			PlayPredictor playPredictor = Finder.FindOrThrow<PlayPredictor>();

			if (clickAndDrag.DraggedCard != null &&
			    (EntityUtil.IsHand(clickAndDrag.DraggedCard.Parent) || EntityUtil.IsDeck(clickAndDrag.DraggedCard.Parent)))
			{
				PredictPlayCommand predictPlayCommand = playPredictor.GetPredictPlay(clickAndDrag.DraggedCard, velocity);

				// The command is registered with PrescienceAuthority before it runs, so a later
				// GetRewindCommandAndClear can undo it.
				Finder.FindOrThrow<PrescienceAuthority>().Add(predictPlayCommand);
				CommandUtil.Execute(predictPlayCommand);
			}
		}

		/// <summary>
		/// Picks the entity first. Picking the entity may expose an ability choice, which is then
		/// auto-picked if only one ability is available.
		/// </summary>
		internal static void SelectAsMuchAsAble(solnerex.core.match.EntityComponent entity)
		{
			selectEntityAndAdvance(entity);
			SelectAbilityAndAdvance();
		}

		internal static bool SelectAbilityAndAdvance()
		{
			Selection selection = Finder.FindOrThrow<Selection>();
			bool selectionHandled = false;

			if (autoSelectAbility(selection.CurrentChoice))
			{
				// Advances only when the next node is a target list, so the player can go on to
				// choose targets.
				if (selection.CurrentChoice.MayAdvance &&
				    selection.CurrentChoice.NodeToAdvanceTo() is IEntityListSelection)
				{
					selection.CurrentOffer.Advance();
					selectionHandled = true;
				}
			}

			return selectionHandled;
		}

		internal static bool selectEntityAndAdvance(solnerex.core.match.EntityComponent entity)
		{
			Selection selection = Finder.FindOrThrow<Selection>();
			IEntityListSelection entityListSelection = selection.CurrentChoice as IEntityListSelection;
			bool handledSelection = false;

			// Ignores entities that the current entity-list choice does not offer. Returns true
			// only if the offer was advanced.
			if (entityListSelection != null && entityListSelection.AvailableSelections.Contains(entity.EntityID))
			{
				entityListSelection.Select(entity.EntityID);
				if (selection.CurrentChoice.MayAdvance)
				{
					selection.CurrentOffer.Advance();
					handledSelection = true;
				}
			}

			return handledSelection;
		}

		/// <summary>
		/// Acts only when exactly one ability is available. The ability stays selected only if the
		/// choice may then advance. Otherwise it is unselected, so the choice is left as it was.
		/// This method does not advance the offer itself.
		/// </summary>
		internal static bool autoSelectAbility(ISelectionNode choice)
		{
			bool handledSelection = false;
			IActionSelection abilitySelection = choice as IActionSelection;

			if (abilitySelection != null && abilitySelection.AvailableAbilities.Count() == 1)
			{
				abilitySelection.Select(abilitySelection.AvailableAbilities.First().ActionID);
				if (abilitySelection.MayAdvance)
				{
					handledSelection = true;
				}
				else
				{
					abilitySelection.Unselect();
				}
			}

			return handledSelection;
		}

		/// <summary>
		/// Opens the action picker for the current ability choice and returns input to idle with
		/// the drag cleared.
		/// </summary>
		internal static void ambigousActionSelection()
		{
			PlaymatInput playmatInput = Finder.FindOrThrow<PlaymatInput>();
			ActionSelect actionSelectClient = Finder.FindOrThrow<ActionSelect>();
			Selection selection = Finder.FindOrThrow<Selection>();
			IActionSelection abilitySelection = selection.CurrentChoice as IActionSelection;

			actionSelectClient.Open(abilitySelection);
			playmatInput.AwaitNextPress(true);
		}

		/// <summary>
		/// Runs two checks one after the other. First, if the parent choice has the attack ability
		/// and exactly one target is left, that target is selected and the root advances. Second,
		/// the check reads CurrentChoice again, which may now be the node after the advance, and
		/// selects a single player target there.
		/// </summary>
		internal static bool autoSelectPlayer()
		{
			Selection selection = Finder.FindOrThrow<Selection>();
			IEntityListSelection entitySelection = selection.CurrentChoice as IEntityListSelection;
			bool handledSelection = false;

			var actionSelection = selection.CurrentChoice.Parent as IActionSelection;
			if (actionSelection != null && actionSelection.SelectedAbility == SelectionConstants.AttackAbility &&
				entitySelection.AvailableSelections.Count() == 1)
			{
				EntityID entityID = entitySelection.AvailableSelections.First();
				entitySelection.Select(entityID);
				actionSelection.Root.Advance();
				handledSelection = true;
			}

			MultipleTargetInformationNode entityListSelection = selection.CurrentChoice as MultipleTargetInformationNode;
			if (selectIfPlayer(entityListSelection))
			{
				selection.CurrentOffer.Advance();
				handledSelection = true;
			}

			return handledSelection;
		}

		/// <summary>
		/// Selects the only available entity, and only if that entity is a player in the selection
		/// timeline.
		/// </summary>
		private static bool selectIfPlayer(IEntityListSelection choice)
		{
			MatchQueues matchQueues = Finder.FindOrThrow<MatchQueues>();
			bool handledSelection = false;

			if (choice != null && choice.AvailableSelections.Count() == 1)
			{
				EntityID entityID = choice.AvailableSelections.First();
				solnerex.core.match.EntityComponent entityComponent = matchQueues.GetSelectionTimeline()
					.Entities[entityID];
				if (entityComponent.IsPlayer())
				{
					choice.Select(entityID);
					handledSelection = true;
				}
			}

			return handledSelection;
		}

		/// <summary>
		/// One candidate is selected at once. Several candidates open the reveal dialog and still
		/// return true, even though nothing is selected yet. No candidates, or a null selection,
		/// return false.
		/// </summary>
		internal static bool SelectEntityFromAvailableSelections( IEntityListSelection currentSelection, IList<solnerex.core.match.EntityID> selectableEntities )
		{
			if( currentSelection == null )
			{
				Debug.LogError( "No entityListSelection available." );
				return false;
			}
			
			bool actionTaken = true;
			
			if(selectableEntities.Count == 1)
			{
				currentSelection.Select(selectableEntities.First());
			}
			else if( selectableEntities.Count > 1 )
			{
				displayReveal( selectableEntities );
			}
			else
			{
				actionTaken = false;
			}

			return actionTaken;
		}

		internal static void displayReveal( IEnumerable<EntityID> selectableEntityIDs )
		{
			PlaymatInput playmatInput = Finder.FindOrThrow<PlaymatInput>();
			SelectionTimeline trueTimeline = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline();

			// Input returns to idle before the dialog opens, so the dialog's clicks are not taken
			// as a continuing press.
			playmatInput.AwaitNextPress( true );
			
			// Keeps only the entities that are cards. Any other selectable IDs are left out of the
			// dialog.
			IEnumerable<EntityComponent> selectableCards = selectableEntityIDs.Select(x => trueTimeline.Entities[x]).Where(EntityUtil.IsCard);
			Finder.FindOrThrow<RevealDialogInstantiator>().OpenRevealDialog(selectableCards, showCloseButton:true);
		}
	}
}
