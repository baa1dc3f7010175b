/*
 * Watches the social provider's current challenge. It opens the challenge dialog when a challenge
 * appears and closes it when the challenge disappears. When a challenge is withdrawn while the
 * dialog is open, it also shows a "challenge cancelled" OK prompt.
 */
using phoenix.UI.prompt.commands;
using phoenix.ui;
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;
using solnerex.core.account;

using phoenix.chat.data;
using phoenix.chat;
using phoenix.data.social;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using solnerex.core.Model;
using solnerex.core.localization;

namespace phoenix.projects.phoenix.data.social
{
    internal class ChallengeResponder : VersionedView<VersionedReference<FriendChallenge>>
    {

		[SerializeField] private ChallengeDialogRenderer challengeDialog;


        protected override void Start()
        {
            base.Start();
            // Set after base.Start, so dirtyUpdate reads the provider's challenge reference from
            // this point on.
            Model = Finder.FindOrThrow<PhoenixSocialProvider>().CurrentChallenge;
        }

		protected override void dirtyUpdate()
        {
            // Checking the dialog's active state means the dialog is opened only once per
            // challenge, not on every dirty update.
            if(Model.Reference != null && !challengeDialog.gameObject.activeInHierarchy)
            {
                this.showChallengedDialog();
            }
            else if(Model.Reference == null && challengeDialog.gameObject.activeInHierarchy)
            {
				challengeDialog.gameObject.SetActive(false);
                CommandUtil.Execute(new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(L.LT("dialog.challengecancelled.body"))));
            }
        }

        private void showChallengedDialog()
        {
			// Chat is hidden first so the challenge dialog is not shown over the chat window.
			Finder.FindOrThrow<PhoenixChatProvider>().ChatData.HideChat();
			challengeDialog.gameObject.SetActive(true);
        }

		/// <summary>
		/// Coroutine that closes the dialog and then waits on the prompt command for the given
		/// text.
		/// </summary>
		public IEnumerator ShowDialog(string text)
		{
			this.challengeDialog.gameObject.SetActive(false);
			yield return CommandUtil.Execute(new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(text)));
		}
    }
}
