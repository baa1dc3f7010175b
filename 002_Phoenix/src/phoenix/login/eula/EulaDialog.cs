/*
 * Shows expired EULA text and records the player's answer. Accept sends SetAccountEulaVersion with
 * the current account id over the session. Decline force-quits the app, except on iPhone, where it
 * ends the session with the EulaDeclined reason. ChoiceMade is cleared when content is shown and
 * set after either answer, so callers can poll it.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.account.eula.incoming;
using solnerex.core.account.eula.outgoing;
using solnerex.core.client;
using solnerex.core.session;
using solnerex.core.wargServer;
using phoenix.analytics;
using phoenix.analytics.messages;
using UnityEngine;

namespace phoenix.login.eula {
	public class EulaDialog : MonoBehaviour {
		[SerializeField]
		private EulaTextArea textArea;
		
		public bool ChoiceMade { get; private set; }

		public void ShowEulaContent(EulaExpired msg) {
			textArea.gameObject.SetActive(true);
			textArea.Text = msg.EulaContent;
			ChoiceMade = false;
			// An analytics entry is logged each time the content is shown, not once per session.
			AnalyticsManager.LogAnalyticsMessage(new AnalyticsEulaEntered());
		}

		public void Accept() {
			var connection = Finder.FindOrThrow<SessionProvider>();
			var account = Finder.FindOrThrow<AccountProvider>();

			connection.Write(new SetAccountEulaVersion {
				AccountId = account.Account.AccountID
			});
			ChoiceMade = true;
		}
		public void Decline() {
			if (Application.platform != RuntimePlatform.IPhonePlayer) {
				ExitApplicationControl.GlobalForceQuit();
			} else {
				Finder.FindOrThrow<SessionProvider>().Terminate(WargSession.DisconnectReasons.EulaDeclined);
			}
			ChoiceMade = true;
		}
	}
}
