/*
 * Asks the player to confirm reporting a chat friend. If confirmed, it removes that account from
 * the friends list when present, then runs a ReportUserCommand with the chat log and waits on it
 * as a nested step. Declining does nothing further.
 */
using System.Collections;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.util;
using phoenix.data.social;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using phoenix.data;

namespace phoenix.UI.reportUsername
{
    public class ReportUserForChatCommand : Command
    {
        private string chatLog;

        private Friend reportedUser;

        private string feedbackToken;

        public ReportUserForChatCommand(string chatLog, Friend reportedUser, string feedbackToken)
        {
            this.chatLog = chatLog;
            this.reportedUser = reportedUser;
            this.feedbackToken = feedbackToken;
        }

        protected override IEnumerator execute()
        {
            // The cancel and confirm labels reuse the deck builder dialog's localization keys.
            var prompt = new BinaryPrompt(
                (LocalizedString)"reportuserchat.confirm.body.label",
                (LocalizedString)"deckbuilder.dialog.cancelbutton",
                (LocalizedString)"deckbuilder.dialog.confirm",
                (LocalizedString)"reportuserchat.confirm.header.label");
            yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, prompt);
            // The unfriend and report steps run only when Result is true after the prompt command
            // completes.
            if (prompt.Result)
            {
				AccountID reportedID = reportedUser.AccountID;
                
                var socialProvider = solnerex.core.Finder.FindOrThrow<projects.phoenix.data.social.PhoenixSocialProvider> ();
                // The friend is looked up again by account ID; a reported user who is not on the
                // friends list is still reported.
                Friend userToFirstUnfriend = socialProvider.GetFriendByAccountID(reportedID);
                if(userToFirstUnfriend != null)
                {
                    socialProvider.RemoveFriend(userToFirstUnfriend);
                }
                
                // The reported name is the friend's Screenname.
                ReportUserCommand reportCommand = new ReportUserCommand(reportedUser.Screenname, reportedID, feedbackToken, chatLog.ToString());
                yield return reportCommand;
            }
        }
    }
}
