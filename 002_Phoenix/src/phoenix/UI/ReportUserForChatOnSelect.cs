/*
 * Enables a report button only after the active chat friend has sent at least one message with a
 * visible sender name. Pressing it sends a ReportUserForChatCommand that carries the whole active
 * chat as text. Model changes arrive through dirtyUpdate and onEnable, and both go through
 * updateVisualsIfNeeded. That method tracks the active friend, the last seen message count and
 * whether a qualifying message has been found, and rescans messages only when one of these
 * changes. The button's interactable state and its animator's Disabled parameter are set together.
 */
using System.Text;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.ui.prompt.prompters;
using phoenix.data;
using phoenix.UI.reportUsername;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI
{
    public class ReportUserForChatOnSelect : VersionedSubscriber<phoenix.chat.data.ChatData>
    {
        [SerializeField]
        private Animator buttonAnimator;

        [SerializeField]
        private Button button;

        [SerializeField]
        private string feedbackToken = string.Empty;

        private const string disabledParamName = "Disabled";

        private data.social.Friend activeChatFriend;

        /// <summary>
        /// Once this is true, message scans stop until the active friend changes.
        /// </summary>
        private bool haveMessageFromReportedUser = false;

        /// <summary>
        /// Not reset on a friend change, because the friend branch forces a rescan by itself.
        /// </summary>
        private int cachedMessageCount;

        private StringBuilder chatLog = new StringBuilder();

        protected override void dirtyUpdate()
        {
            updateVisualsIfNeeded();
        }

        protected override void onEnable()
        {
            // Skips the update while no model is bound yet.
            if (this.model != null)
            {
                updateVisualsIfNeeded();
            }
        }

        private void updateVisualsIfNeeded()
        {
            bool visualsNeedUpdating = false;
            // A null ActiveChatFriend is ignored, so the previous friend stays active.
            if (Model.ActiveChatFriend != null && activeChatFriend != Model.ActiveChatFriend)
            {
                activeChatFriend = Model.ActiveChatFriend;
                haveMessageFromReportedUser = false;
                visualsNeedUpdating = true;
            }
            else if (this.cachedMessageCount != model.ActiveChatMessages.Count && !haveMessageFromReportedUser)
            {
                cachedMessageCount = model.ActiveChatMessages.Count;
                visualsNeedUpdating = true;
            }
            else if (!button.interactable && haveMessageFromReportedUser)
            {
                visualsNeedUpdating = true;
            }

            if (visualsNeedUpdating)
            {
                updateButtonVisuals();
            }
        }

        private void updateButtonVisuals()
        {
            // A found message is sticky. Scanning begins again only after a friend change resets
            // the flag.
            if (!haveMessageFromReportedUser)
            {
                foreach (phoenix.data.social.PhoenixChatMessage message in Model.ActiveChatMessages)
                {
                    // Example: messages from accounts A and B, with friend B. B's message with a
                    // visible sender name sets the flag and ends the loop. A message from B with a
                    // hidden name is skipped.
                    if (message.SenderNameVisible && message.Sender.AccountID == activeChatFriend.AccountID)
                    {
                        haveMessageFromReportedUser = true;
                        break;
                    }
                }
            }
            setButtonStatus(haveMessageFromReportedUser);
        }

        #region Event Callbacks

        public void Event_SendReport()
       	{
            if (activeChatFriend != null)
            {
                // The button is turned off at once when the command is sent; updateVisualsIfNeeded
                // can turn it on again later.
                setButtonStatus(false);
               	CommandUtil.Execute(new ReportUserForChatCommand(getChatLog(), activeChatFriend, feedbackToken));
            }
	    }
        #endregion

        private string getChatLog()
        {
            // One builder is reused, and setting Length to 0 clears the previous log.
            chatLog.Length = 0;
            var format = "{0}: {1}\n";

            // Example: messages "hi" from A and "yo" from B give "A: hi\nB: yo\n". Each sender is
            // written through its string conversion.
            foreach (data.social.PhoenixChatMessage message in Model.ActiveChatMessages)
            {
                chatLog.Append(string.Format(format, message.Sender, message.Message));
            }

            return chatLog.ToString();
        }

        private void setButtonStatus(bool interactable)
        {
            buttonAnimator.SetBool(disabledParamName, !interactable);
            button.interactable = interactable;
        }
    }
}
