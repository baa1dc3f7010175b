/*
 * State entered when an entity is clicked, or picked up for a drag that follows the cursor without
 * the button held. It runs the trySelect coroutine for the entity and forwards its yields. If the
 * selection is accepted, it advances and branches on where the entity lives. A card from the hand
 * or deck picks its one ability and starts a DragEntity. An entity elsewhere may open the action
 * picker, activate a non-targeting ability, launch a preemptive attack, auto-pick a player, or
 * drag to choose a target.
 */
using System;
using System.Collections;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.selection;
using phoenix.data;
using phoenix.match.selection.preemptiveAttack;
using phoenix.util;


namespace phoenix.match.selection.input.states
{
	internal class ClickOrStickyDrag : InputState 
	{
		private readonly solnerex.core.match.EntityComponent entity;
		

		internal ClickOrStickyDrag( solnerex.core.match.EntityComponent entity )
		{
			this.entity = entity;
		}


		protected override IEnumerator execute()
		{
			var request = new SelectRequest(entity.EntityID);
			var context = this.trySelect(request);

			// Forwards each yield of the selection coroutine, so this state waits exactly as long
			// as that coroutine does.
			while (context.MoveNext())
			{
				yield return context.Current;
			}

			IEntityListSelection entitySelection = this.choiceAsEntityListSelection();

			// Allowed is read only after the coroutine has finished. If the selection was refused,
			// input goes back to idle and the drag is cleared.
			if (request.Allowed)
			{
				entitySelection.Root.Advance();

				if (EntityUtil.IsHand(this.entity.Parent) || EntityUtil.IsDeck(this.entity.Parent))
				{
					clickOrStickyDragHand(this.entity);
				}
				else
				{
					clickOrStickyDragNonHand(this.entity);
				}
			}
			else
			{
				this.playmatInput.AwaitNextPress(true);
			}
		}


		private void clickOrStickyDragHand(solnerex.core.match.EntityComponent entity)
		{
			IActionSelection abilitySelection = this.choiceAsAbilitySelection();

			if( abilitySelection != null )
			{
				// Expects exactly one available ability here. Single throws otherwise.
				abilitySelection.Select( abilitySelection.AvailableAbilities.Single().ActionID );
				if( abilitySelection.MayAdvance && abilitySelection.NodeToAdvanceTo() is IEntityListSelection )
				{
					abilitySelection.Root.Advance();
				}
			}
			this.playmatInput.EnterNewState( new DragEntity( entity ) );
		}


		private void clickOrStickyDragNonHand(solnerex.core.match.EntityComponent entity)
		{
			IActionSelection abilitySelection = this.choiceAsAbilitySelection();

			if( abilitySelection != null )
			{
				// Several abilities are ambiguous, so the player picks one from the action picker.
				if( abilitySelection.AvailableAbilities.Count() > 1 )
				{
					// Player Attack
					PlaymatSelections.ambigousActionSelection();
				}
				else if( SelectionUtil.NonTargetingActivatedAbilities( abilitySelection ).Any() )
				{
					// A non-targeting activated ability takes priority. The first one is used and
					// input goes idle.
					SelectableAction ability = SelectionUtil.NonTargetingActivatedAbilities(abilitySelection).First();
					abilitySelection.Select( ability.ActionID );
					abilitySelection.Root.Advance();
					this.playmatInput.AwaitNextPress(true);
				}
				else
				{
					// Otherwise exactly one targeting action is expected.
					solnerex.core.match.AbilityID abilityID = SelectionUtil.TargetingActions( abilitySelection ).Single().ActionID;
					if( EntityUtil.IsField( entity.Parent )
						&& abilityID == SelectionConstants.AttackAbility )
					{
						// An attack from the field is handed to PreemptiveAttack. This method then
						// returns without changing the input state.
						CommandUtil.Execute( new PreemptiveAttack( entity.EntityID ) );
						return;
					}

					abilitySelection.Select( abilityID );
					abilitySelection.Root.Advance();

					// Targeting ends without a drag when the target was auto-picked, or when the
					// next prompt is a reveal.
					if( PlaymatSelections.autoSelectPlayer() )
					{
						this.playmatInput.AwaitNextPress(true);
					}
					else if( PromptUtil.IsReveal( this.selection.CurrentChoice ) )
					{
						this.playmatInput.AwaitNextPress(true);
					}
					else
					{
						this.playmatInput.EnterNewState( new DragEntity(entity) );
					}
					
				}
			}
			else
			{
				// When the choice is not an ability choice, a single player target is auto-picked
				// if possible, and input goes idle either way.
				PlaymatSelections.autoSelectPlayer();
				this.playmatInput.AwaitNextPress(true);
			}
		}
	}
}
