/*
 * Reports a username without a chat log. After a confirmation prompt, it marks the optional
 * ReportMatchOpponentUsernameOnSelect as reported, posts the report through HockeyFeedback with
 * the app ID from Prefs, logs any request error and shows a success prompt. The report body is
 * fixed in the constructor from the reported name and account ID, the signed-in reporter's "screen
 * name+ID" signature and device details.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.hockeyapp.feedback;
using solnerex.core.localization;
using solnerex.core.settings.config;
using solnerex.core.util;
using phoenix.data.social;
using phoenix.preferences;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;

namespace phoenix.UI.reportUsername
{
	public class ReportUsernameCommand : Command
	{
		private const string reportTitle = "Username Report";

		/// <summary>
		/// May be null, in which case no button state is touched.
		/// </summary>
		private ReportMatchOpponentUsernameOnSelect reportSelectable;

		private string reportBody = string.Empty;
		private string feedbackToken = string.Empty;

		public ReportUsernameCommand(string reportedName, AccountID reportedAccountID, string feedbackToken, ReportMatchOpponentUsernameOnSelect reportSelectable=null)
		{
		    this.feedbackToken = feedbackToken;
			ScreenNameData screenNameData = AccountProvider.Find().Account.GetOne<ScreenNameData>();
			string reporterName = string.Format("{0}+{1}", screenNameData.ScreenName, screenNameData.ScreenNameId);
			reportBody = string.Format("Username Reported: {0}\nAccountID Reported: {1}\n\n{2}\nOS: {3}, Model: {4}, Version: {5}",
				reportedName,
				reportedAccountID,
				L.LT("feedback.usersignature", reporterName),
				SystemInfo.operatingSystem,
				SystemInfo.deviceModel,
				PhoenixVersion.DisplayText);

            // Stored for execute, which sets the component's flag once the player confirms.
            this.reportSelectable = reportSelectable;
		}

		protected override IEnumerator execute()
		{
            var prompt = new BinaryPrompt(
                (LocalizedString)"reportusername.confirm.body.label",
                (LocalizedString)"deckbuilder.dialog.cancelbutton",
                (LocalizedString)"deckbuilder.dialog.confirm",
                (LocalizedString)"reportusername.confirm.header.label");
			yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, prompt);
            if (prompt.Result)
            {
                // The flag is set before the request is sent, so the button stays marked as
                // reported whatever the request returns.
                if (reportSelectable != null)
                {
                    reportSelectable.ReportedUserThisSession = true;
                }
				var www = HockeyFeedback.PostFeedback(Prefs.Instance.HockeyAppID, reportTitle, reportBody, feedbackToken);
				// Waits for the request to finish before showing the success prompt.
				yield return www;
				if (www.error != null)
				{
					Debug.LogError(www.error);
				}
				// Here the key is localized through L.LT instead of a cast.
				yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(L.LT("report.success.body")));
			}
            else if(reportSelectable != null && !reportSelectable.ReportedUserThisSession)
            {
                reportSelectable.ReportedUserThisSession = false;
            }
		}
	}
}
