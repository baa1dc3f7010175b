/*
 * Registers for both EULA replies, yields each frame until either arrives, and then removes both
 * listeners. The reply that arrives sets Verified or EulaData. If both arrive before the loop
 * checks again, both end up set.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.account.eula.incoming;
using solnerex.core.commands;
using solnerex.core.session;

namespace phoenix.login.commands
{
	/// Waits for the server's EULA status after login: Verified, or the EULA to accept (EulaData).
	public class WaitForEulaStatus : Command
	{
		private bool received;

		public bool Verified { get; private set; }

		public EulaExpired EulaData { get; private set; }

		protected override IEnumerator execute()
		{
			SessionProvider sessionProvider = Finder.FindOrThrow<SessionProvider>();
			sessionProvider.AddListener<EulaVerified>(onVerified);
			sessionProvider.AddListener<EulaExpired>(onExpired);
			// There is no timeout: the command runs until one of the replies arrives.
			while (!received)
				yield return null;
			sessionProvider.RemoveListener<EulaVerified>(onVerified);
			sessionProvider.RemoveListener<EulaExpired>(onExpired);
		}

		private void onVerified(EulaVerified msg)
		{
			Verified = true;
			received = true;
		}

		private void onExpired(EulaExpired msg)
		{
			EulaData = msg;
			received = true;
		}
	}
}
