using System.Collections;
using solnerex.core.commands;
using solnerex.core.ui.prompt.commands;
using phoenix.UI.prompt;

namespace phoenix.login.commands
{
	/// Shows the message of the day in its prompter until the player dismisses it.
	public class ShowMOTD : Command
	{
		private readonly MessageOfTheDay motd;

		public ShowMOTD(MessageOfTheDay motd)
		{
			this.motd = motd;
		}

		protected override IEnumerator execute()
		{
			// Scoped to the logged-in session. This command ends only when the prompt's display
			// command completes.
			yield return new DisplayScopedModalPrompt<PhoenixModalScope, MOTDPrompt>(PhoenixModalScope.LoggedInSession, new MOTDPrompt(motd));
		}
	}
}
