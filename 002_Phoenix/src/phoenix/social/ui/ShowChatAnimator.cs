/*
 * Copies whether chat is shown onto an animator bool. The value is inverted by default, so the
 * CloseWindow parameter is true while chat is hidden.
 */
using UnityEngine;
using phoenix.chat;
using phoenix.chat.data;

namespace phoenix.social.ui {
	internal class ShowChatAnimator:VersionedView<ChatData> {
		[SerializeField]
		private string boolName = "CloseWindow";

		[SerializeField]
		private bool invert = true;

		protected override void Start() {
			base.Start();

			// The model is bound to the chat provider's data only after base Start has run.
			this.Model = solnerex.core.Finder.FindOrThrow<PhoenixChatProvider>().ChatData;
		}

		protected override void dirtyUpdate() {
			bool boolToSet = this.invert ? !this.Model.ChatShown : this.Model.ChatShown;
			this.gameObject.GetComponent<Animator>().SetBool(this.boolName, boolToSet);
		}
	}
}
