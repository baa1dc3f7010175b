/*
 * Sends a friend referral invitation email through the platform and reports the outcome. The
 * platform address is read from Prefs when the command is built, and the saved locale when it
 * runs. Success is logged as an analytics event. Failure is logged as a localized warning, which
 * includes the exception message when there is one.
 */
using System.Collections;
using solnerex.core.commands;
using UnityEngine;
using phoenix.preferences;
using platformCore.inviteToGame;
using phoenix.analytics;
using solnerex.core.localization;

namespace phoenix.social.commands
{
	public class FriendReferralCommand : Command
	{
		private readonly string platformURL;
		private readonly string client;
		private readonly string email;
		private readonly string message;

		private const string locKeyReferralFailure = "referral.email.failure";
		private const string locKeyReferralFailureWithReason = "referral.email.failure.reason";

		public FriendReferralCommand(string referralEmail, string referralMessage)
		{
			platformURL = (string)Prefs.Instance.PlatformAuthURL.Get();
			client = "phoenix";
			email = referralEmail;
			message = referralMessage;
		}

		protected override IEnumerator execute()
		{
			var referralCommand = new SendInvitationEmail(platformURL, client, email, message, Prefs.Instance.SavedLocale.Get().Get().ToString());
			// Yielding the inner command waits for it to finish before its status is read.
			yield return referralCommand;
			if(referralCommand.Status().Succeeded)
			{
				AnalyticsManager.LogSceneChangeMessage("friendReferralSent");
			}
			else
			{
				string feedbackMessage = string.Empty;
				if(string.IsNullOrEmpty(referralCommand.Status().Exception.Message))
				{
					feedbackMessage = new LocalizedString(locKeyReferralFailure);
				}
				else
				{
					feedbackMessage = new LocalizedString(locKeyReferralFailureWithReason, referralCommand.Status().Exception.Message);
				}
				Debug.LogWarning(feedbackMessage);
			}
		}
	}
}
