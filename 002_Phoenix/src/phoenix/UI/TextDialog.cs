/*
 * A dialog whose cancel button can read OK or Cancel and can be hidden, with Update keeping both
 * in step with the public flags. Cancelling restores the queue buttons, withdraws a queued
 * matchmaking request, runs the base confirm path and hides the dialog.
 */
using solnerex.core;
using solnerex.core.match;
using UnityEngine;
using UnityEngine.UI;
using phoenix.data;
using phoenix.attributes;
using solnerex.core.ids;
using solnerex.core.account;
using solnerex.core.matchmaking;
using phoenix.match.messages;
using phoenix.match.messages.effects;

namespace phoenix.UI
{
    public class TextDialog : Dialog
    {
        bool cachedDisplayOKForCancel;
        public bool DisplayOKForCancel;
        public GameObject CancelButton;
        public GameObject QueuesButtons;
        public Text CancelLabel;
        public bool DisplayCancel = true;
        public MatchmakingProvider Matchmaking;

        private void Awake()
        {
            if (CancelLabel)
            {
                CancelLabel.text = DisplayOKForCancel ? L.LT("actionButton.OK") : L.LT("actionButton.cancel");
            }
        }

        public void cancelClicked()
        {
            if (this.QueuesButtons != null)
            {
                this.QueuesButtons.SetActive(true);
            }
             
            // Only a current request whose status is InQueue is cancelled.
            if (this.Matchmaking != null &&  //if we're actively looking for a match
                this.Matchmaking.Current != null &&
                this.Matchmaking.Current.Status == Statuses.InQueue)
            {
                this.Matchmaking.CancelRequest();
            }
            
            // Confirm may call Close, but Unity destroys objects after the current update, so the
            // SetActive call below still reaches a live object.
            Confirm();
            
            this.gameObject.SetActive(false);
        }

        private void Update()
        {
            if (CancelButton.activeSelf != DisplayCancel)
            {
                CancelButton.SetActive(DisplayCancel);
            }

            // The cache starts false, so a dialog opened with DisplayOKForCancel already true
            // relabels once on its first Update.
            if (cachedDisplayOKForCancel != DisplayOKForCancel)
            {
                cachedDisplayOKForCancel = DisplayOKForCancel;
                CancelLabel.text = DisplayOKForCancel ? L.LT("actionButton.OK") : L.LT("actionButton.cancel");
            }
        }
    }
}
