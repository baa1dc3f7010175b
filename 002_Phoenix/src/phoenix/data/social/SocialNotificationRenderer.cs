/*
 * Updates the social notification badge and its count text whenever the notification count data
 * changes. The social provider's bulwarked state decides whether the badge may appear at all. The
 * chat data's away flag hides the badge without clearing the count.
 */
using solnerex.core;
using phoenix.ui;
using UnityEngine;
using UnityEngine.UI;
using phoenix.chat;
using phoenix.projects.phoenix.data.social;

namespace phoenix.data.social {
	/// <summary>
	/// Renders the social notification count
	/// </summary>
	public sealed class SocialNotificationRenderer : VersionedSubscriber<SocialNotificationCountData> {
		[SerializeField]
		private GameObject notificationObject;

		[SerializeField]
		private Text notificationCountText;


		private PhoenixChatProvider chatProvider;
		private PhoenixSocialProvider socialProvider;

		protected override void start() {
			this.socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();
		}

		protected override void dirtyUpdate() {
			// The chat provider is looked up on the first update rather than in start; FindOrThrow
			// throws if none exists.
			if (this.chatProvider == null) {
				Finder.FindOrThrow (out this.chatProvider);
			}

			// only show the notification count if not bulwarked and not away
			if (!this.socialProvider.Bulwarked) {

                this.notificationObject.SetActive(this.model.Count > 0 && !this.chatProvider.ChatData.Away);
                // The count text is written even when the badge stays hidden because the count is
                // zero or the player is away.
                this.notificationCountText.text = this.model.Count.ToString();

			} else {
				// While bulwarked, the badge is hidden and its text cleared, whatever the count.
				this.notificationObject.SetActive(false);
				this.notificationCountText.text = string.Empty;
			}


		}
	}
}
