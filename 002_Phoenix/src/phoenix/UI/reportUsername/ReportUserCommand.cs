/*
 * Sends a chat-based user report as feedback through HockeyFeedback and then shows a success
 * prompt. The whole report body is built in the constructor: the reported name and account ID, the
 * reporter's signature, device and version details, then the chat log. It asks for no
 * confirmation; ReportUserForChatCommand does that before running it.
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
    public class ReportUserCommand : Command
    {
        private const string reportTitle = "User Report From Chat";

        private string reportBody = string.Empty;

        private string feedbackToken = string.Empty;

        public ReportUserCommand(string reportedName, AccountID reportedAccountID, string feedbackToken, string chatLog)
        {
            this.feedbackToken = feedbackToken;
            // The reporter is the signed-in account, named as screen name and screen name ID
            // joined by "+", for example "name+1234".
            ScreenNameData screenNameData = AccountProvider.Find().Account.GetOne<ScreenNameData>();
            string reporterName = string.Format("{0}+{1}", screenNameData.ScreenName, screenNameData.ScreenNameId);
            // The signature text comes from the "feedback.usersignature" localization entry,
            // filled in with the reporter name.
            reportBody = string.Format("Username Reported: {0}\nAccountID Reported: {1}\n\n{2}\nOS: {3}, Model: {4}, Version: {5}\n\nChat Log Begins Here:\n{6}",
                reportedName,
                reportedAccountID,
                L.LT("feedback.usersignature", reporterName),
                SystemInfo.operatingSystem,
                SystemInfo.deviceModel,
                PhoenixVersion.DisplayText,
                chatLog);
        }

        protected override IEnumerator execute()
        {
            // Yielding the request waits until it finishes. An error is logged, and execution then
            // goes on to the success prompt.
            var www = HockeyFeedback.PostFeedback(Prefs.Instance.HockeyAppID, reportTitle, reportBody, feedbackToken);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError(www.error);
            }
            // The key string is cast to LocalizedString, and the prompt is run as a nested
            // command.
            yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt((LocalizedString)"report.success.body"));
        }

    }
}
