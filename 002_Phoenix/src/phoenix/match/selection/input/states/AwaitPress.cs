/*
 * Idle input state. It waits until earlier presses have ended, then waits for a new press while a
 * choice is open. The first press decides what happens next: a primary press on entities starts a
 * selection path, and any other press cancels. Depending on how many entities are selectable, it
 * opens the reveal dialog, enters WaitForRedirectedClick, or enters WaitForDragOrRelease.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data;
using solnerex.core.input;
using solnerex.core.input.click;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.attack;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.match.selection.preemptiveAttack;
using phoenix.util;
using solnerex.core.commands;
using UnityEngine;


namespace phoenix.match.selection.input.states
{
	internal class AwaitPress : InputState
	{
		/// <summary>
		/// When false, a press that is already down can start this state at once.
		/// </summary>
		private readonly bool waitForCurrentPressToEndFirst;


		public AwaitPress( bool waitForCurrentPressToEndFirst = true )
		{
			this.waitForCurrentPressToEndFirst = waitForCurrentPressToEndFirst;
		}


		protected override IEnumerator execute()
		{
			if( this.waitForCurrentPressToEndFirst )
			{
				// Allow current press to move on to 'Up' so we can detect an empty press.Presses array
				yield return null;
				// Spins until every press has ended, so a press still held from the previous state
				// is never handled twice.
				while (this.inputData.input.Presses.Count > 0)
				{
					yield return null;
				}
			}

			// Needs an open choice and a newly started press.
			while( this.selection.CurrentChoice == null ||
					!this.inputData.input.AnyPressStarted || this.inputData.input.Presses.Count == 0 )
			{
				yield return null;
			}

			handleInitialPress( this.inputData.input.Presses.First() );
		}

		private void handleInitialPress( Press press )
		{
			if( ClickUtil.IsPrimaryPress( press ) )
			{
				List<solnerex.core.match.EntityComponent> entities = getEntitiesFromHit(press.Down.Hit).ToList();

				// A primary press that hits no entity does nothing further.
				if( entities.Any() )
				{
					firstPrimaryPress(press, entities);
				}
			}
			else
			{
				rightClickCancel();
			}
		}

		private void firstPrimaryPress( Press press, List<solnerex.core.match.EntityComponent> entities )
		{
			List<EntityID> selectable = new List<EntityID>();

			IEntityListSelection entityListSelection = this.choiceAsEntityListSelection();
			SelectableEntities.GetSelectableEntities(selectable, entities, entityListSelection);

			entityListSelection = this.choiceAsEntityListSelection();
			// Appends to the same list, so an entity already picked counts as selectable here.
			SelectableEntities.GetUnselectableEntities(selectable, entities, entityListSelection);

			if (selectable.Any())
			{
				// For example, a pressed card plus an offered effect that targets it gives two
				// IDs, so the reveal dialog opens.
				if (selectable.Count > 1)
				{
					bool entitiesContainsDiscardCard = false;
					foreach (solnerex.core.match.EntityComponent entity in entities)
					{
						if (EntityUtil.IsDiscard(entity))
						{
							entitiesContainsDiscardCard = true;
							break;
						}
					}

					// If any hit entity is a discard, nothing is opened.
					if (!entitiesContainsDiscardCard)
						PlaymatSelections.displayReveal(selectable);
				}
				else
				{
					// Looks up the single ID in the animation match data.
					solnerex.core.match.EntityComponent entity = this.inputData.match.Entities[selectable.Single()];

					this.firstSingleEntityPress(press, entity, selectable);
				}
			}
			else
			{
				// With nothing selectable, the first hit entity is still handed to the
				// drag-or-release state with the flag set to true.
				solnerex.core.match.EntityComponent initialPressEntity = entities.First();
				this.playmatInput.EnterNewState(new WaitForDragOrRelease(press, initialPressEntity, selectable, true));
			}
		}

		private void firstSingleEntityPress(Press press, solnerex.core.match.EntityComponent entity, IList<EntityID> selectable)
		{
			// A redirected entity passes its click on through WaitForRedirectedClick.
			if (entity.Has<SelectionRedirect>())
			{
				SelectionRedirect selectionRedirect = entity.GetOne<SelectionRedirect>();
				this.playmatInput.EnterNewState(new WaitForRedirectedClick(press, selectionRedirect));
			}
			else
			{
				this.playmatInput.EnterNewState(new WaitForDragOrRelease(press, entity, selectable, false));
			}
		}

		private void rightClickCancel()
		{
			IIgnoreFirst ignor = this.selection.CurrentOffer as IIgnoreFirst;
			// A first cancel that the offer ignores only resets the state and keeps any drag.
			if( ignor != null && ignor.IgnoreFirst )
			{
				this.playmatInput.AwaitNextPress(false);
			}
			else
			{
				// Any other cancel rewinds and cancels back to the start, then clears the drag.
				PlaymatSelections.CancelToStart();
				this.playmatInput.AwaitNextPress(true);
			}
		}
	}
}
