using System.Collections;
using System.Collections.Generic;
using solnerex.core.input;
using solnerex.core.match;


namespace phoenix.match.selection.input.states
{
	/// <summary>
	/// Waits for a press on an entity to be released (a click) or to move far enough to become a drag. With nothing
	/// selectable under it, either only shows the fail feedback.
	/// </summary>
	internal class WaitForDragOrRelease : InputState
	{
		/// <summary>
		/// The press, the pressed entity and what may be selected from it are all passed on
		/// unchanged to the next state.
		/// </summary>
		private readonly Press press;
		private readonly EntityComponent entity;
		private readonly IList<EntityID> selectable;
		private readonly bool noneSelectable;


		internal WaitForDragOrRelease( Press press, EntityComponent entity, IList<EntityID> selectable, bool noneSelectable )
		{
			this.press = press;
			this.entity = entity;
			this.selectable = selectable;
			this.noneSelectable = noneSelectable;
		}


		protected override IEnumerator execute()
		{
			while( true )
			{
				// The release is checked before the drag, so a press released in the same frame it
				// passes the slop counts as a release, not a drag.
				if( this.press.Up.HasValue )
				{
					// A timed-out press is neither a click nor a fail: it is dropped and input
					// waits for the next press.
					if( this.press.PressHasTimedOut() )
					{
						this.playmatInput.AwaitNextPress( true );
					}
					else if( this.noneSelectable )
					{
						this.playmatInput.EnterNewState( new SendFailFeedback( this.entity ) );
					}
					else
					{
						this.playmatInput.EnterNewState( new ProcessInputUp( this.entity, this.selectable ) );
					}
					yield break;
				}

				if( this.press.PressHasBecomeDrag( this.playmatInput.ClickSlop ) )
				{
					if( this.noneSelectable )
					{
						this.playmatInput.EnterNewState( new SendFailFeedback( this.entity ) );
					}
					else
					{
						this.playmatInput.EnterNewState( new ProcessDrag( this.press, this.entity, this.selectable ) );
					}
					yield break;
				}

				// Neither a release nor a drag yet: check again next frame.
				yield return null;
			}
		}
	}
}
