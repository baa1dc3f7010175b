/*
 * Lets at most one emote be sent per enable period. The first SendEmote sends the text to the
 * match's Player2 account, and later calls do nothing until OnDisable resets canSendEmote.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using phoenix.data;
using phoenix.match.emotes.commands;
using UnityEngine;

namespace phoenix.match.emotes
{
    public class SendEmoteIfAble : MonoBehaviour
    {
        private CurrentMatch match;

        private bool canSendEmote = true;

        private void OnDisable()
        {
            canSendEmote = true;
        }

        private void Start()
        {
            match = Finder.FindOrThrow<CurrentMatch>();
        }

        public void SendEmote(string emoteText)
        {
            if (canSendEmote)
            {
                canSendEmote = false;
                CommandUtil.Execute(new SendEmoteMessage(match, emoteText));
            }
        }
    }
}
