/*
 * Listens for an InMatchStatus reply, yields each frame until one arrives, removes the listener,
 * and then passes the game id it carries to ReconnectStatus.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;
using phoenix.reconnect;

namespace phoenix.login.commands
{
	/// Waits for the server's in-match status after login and records it in the ReconnectStatus.
	public class WaitForInMatchStatus : Command
	{
		private InMatchStatus status;

		protected override IEnumerator execute()
		{
			SessionProvider sessionProvider = Finder.FindOrThrow<SessionProvider>();
			sessionProvider.AddListener<InMatchStatus>(onStatus);
			// A null status means no reply yet; with no timeout, the command waits until one
			// comes.
			while (status == null)
				yield return null;
			sessionProvider.RemoveListener<InMatchStatus>(onStatus);

			Finder.FindOrThrow<ReconnectStatus>().SetInProgressGame(status.GameID);
		}

		private void onStatus(InMatchStatus msg)
		{
			status = msg;
		}
	}
}
