using System.Collections;
using solnerex.core.input;
using phoenix.data.Cards;


namespace phoenix.match.selection.input.states
{
	/// <summary>
	/// Waits for a press on a card that stands for one of its source's abilities (SelectionRedirect) to be released; a
	/// click selects that ability.
	/// </summary>
	internal class WaitForRedirectedClick : InputState
	{
		private readonly Press press;
		private readonly SelectionRedirect redirect;


		internal WaitForRedirectedClick( Press press, SelectionRedirect redirect )
		{
			this.press = press;
			this.redirect = redirect;
		}


		protected override IEnumerator execute()
		{
			while( !this.press.Up.HasValue )
			{
				yield return null;
			}

			// A release within ClickSlop of the down position is a click. A release farther away
			// selects nothing.
			if( ( this.press.Down.Position - this.press.Up.Value.Position ).magnitude <= this.playmatInput.ClickSlop )
			{
				var abilitySelection = this.choiceAsAbilitySelection();
				abilitySelection.Select( this.redirect.Ability );
				abilitySelection.Root.Advance();
			}

			// Whether or not the ability was chosen, input goes back to waiting for a fresh press.
			this.playmatInput.AwaitNextPress( true );
		}
	}
}
