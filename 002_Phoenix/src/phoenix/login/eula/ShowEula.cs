using System.Collections;
using solnerex.core;
using solnerex.core.account.eula.incoming;
using solnerex.core.commands;

namespace phoenix.login.eula
{
	/// Shows the expired EULA in the session's EulaDialog and waits until the player accepts or declines it.
	public class ShowEula : Command
	{
		private readonly EulaExpired eulaData;

		public ShowEula(EulaExpired eulaData)
		{
			this.eulaData = eulaData;
		}

		protected override IEnumerator execute()
		{
			EulaDialog dialog = Finder.FindOrThrow<EulaDialog>();
			dialog.ShowEulaContent(eulaData);
			// Polls each frame with no timeout. The dialog is hidden only after a choice,
			// whichever it was.
			while (!dialog.ChoiceMade)
				yield return null;
			dialog.gameObject.SetActive(false);
		}
	}
}
