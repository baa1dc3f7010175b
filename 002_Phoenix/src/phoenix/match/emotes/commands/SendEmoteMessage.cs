/*
 * Sends emote text as a private chat message to the match's Player2 account, tagged with the
 * purpose string "Emote". Its execute yields the SendPrivateChatMessage command as its only step.
 */
using solnerex.core.chat.commands;
using solnerex.core.commands;
using phoenix.data;

namespace phoenix.match.emotes.commands
{
    public class SendEmoteMessage : Command
    {
        public const string EMOTE_CHAT_PURPOSE_STRING = "Emote";

        private readonly CurrentMatch currentMatch;
        private readonly string emoteText;

        public SendEmoteMessage(CurrentMatch currentMatch, string emoteText)
        {
            this.currentMatch = currentMatch;
            this.emoteText = emoteText;
        }

        protected override System.Collections.IEnumerator execute()
        {
            yield return new SendPrivateChatMessage(currentMatch.Player2AccountID, emoteText, EMOTE_CHAT_PURPOSE_STRING);
        }
    }
}
