using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;

namespace phoenix.login.commands
{
	/// Waits for the message of the day the server sends after login; MotdMsg stays null when the server has none.
	public class WaitForMOTD : Command
	{
		private bool received;

		public MessageOfTheDay MotdMsg { get; private set; }

		protected override IEnumerator execute()
		{
			SessionProvider sessionProvider = Finder.FindOrThrow<SessionProvider>();
			sessionProvider.AddListener<MessageOfTheDay>(onMotd);
			while (!received)
				yield return null;
			sessionProvider.RemoveListener<MessageOfTheDay>(onMotd);
		}

		private void onMotd(MessageOfTheDay msg)
		{
			received = true;
			// A message with both title and text empty still ends the wait, but MotdMsg stays
			// null.
			if (!string.IsNullOrEmpty(msg.Title) || !string.IsNullOrEmpty(msg.Msg))
				MotdMsg = msg;
		}
	}
}
