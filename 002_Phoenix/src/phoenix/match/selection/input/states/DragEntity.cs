/*
 * State for a drag that follows the cursor without the button held. It marks the entity as the
 * dragged card, then updates the moat flag and a smoothed velocity each frame until a new press
 * starts. A primary press hands the entity and the velocity to DragEntityWithPress. Any other
 * press, or the dragged card being cleared elsewhere, cancels back to the start and returns input
 * to idle.
 */
using System.Collections;
using System.Linq;
using solnerex.core;
using solnerex.core.input;
using solnerex.core.input.click;
using phoenix.match.selection.input.states;
using UnityEngine;


namespace phoenix.match.selection.input.states
{
	internal class DragEntity : InputState
	{
		private readonly solnerex.core.match.EntityComponent entity;


		internal DragEntity( solnerex.core.match.EntityComponent entity )
		{
			this.entity = entity;
		}


		protected override IEnumerator execute()
		{
			// Converted from Vector2.zero, so the z component is 0.
			Vector3 velocity = Vector2.zero;
			Vector3 lastPosition = this.inputData.CursorWorldPosition;

			this.inputData.clickAndDrag.DraggedCard = this.entity;

			Finder.FindOrThrow<TutorialPlayHinter>().OnStartedDraggingEntityToPlay(entity);

			bool dragCancelled = false;
			// Ends when a new press starts, not when a button is released.
			while (!this.inputData.input.AnyPressStarted)
			{
				this.inputData.clickAndDrag.AboveMoat = this.inputData.IsAboveMoat;
				velocity = this.inputData.CalculateVelocity(velocity, ref lastPosition);

				// Any code that clears DraggedCard, such as AwaitNextPress(true) or a cancel, ends
				// the drag.
				if (inputData.clickAndDrag.DraggedCard == null)
				{
					dragCancelled = true;
					break;
				}

				yield return null;
			}

			Finder.FindOrThrow<TutorialPlayHinter>().OnStoppedDraggingEntityToPlay(entity);

            // A cancelled drag never reads Presses, so an empty press list is not touched in that
            // case.
            if( !dragCancelled && ClickUtil.IsPrimaryPress( inputData.input.Presses.First() ) )
			{
				Press press = inputData.input.Presses.First();
				this.playmatInput.EnterNewState(new DragEntityWithPress(press, this.entity, velocity));
			}
			else
			{
				PlaymatSelections.CancelToStart();
				this.playmatInput.AwaitNextPress(true);
			}
		}
	}
}
