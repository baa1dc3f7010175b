/*
 * Spawns chat preview entries under this object from the chat data's preview queue and clears them
 * while the friends list is shown. Each dirty update, unless previews are off or the social
 * provider is Bulwarked, pulls messages with NextPreview and instantiates previewPrefab with each
 * message's composition.
 */
using UnityEngine;
using solnerex.core;
using phoenix.chat.data;
using phoenix.projects.phoenix.data.social;

namespace phoenix.data.social
{
	public sealed class ChatPreviewer : VersionedSubscriber<ChatData>
	{
		[SerializeField]
		private bool doPreview = true;

		[SerializeField]
		private int maxShown = 20;

		[SerializeField]
		private SubscriptionProvider previewPrefab;

		private PhoenixSocialProvider socialProvider;

		protected override void start()
		{
			socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();
		}

		protected override void update()
		{
			base.update();
			if (model != null &&
				model.ShowFriends &&
				transform.childCount > 0)
			{
				GameObjectUtil.DestroyAllChildren(transform);
			}
		}

		protected override void dirtyUpdate()
		{
			if (doPreview &&
				!socialProvider.Bulwarked)
			{
				int shown = 0;
				// At most maxShown entries are added per update, 20 by default.
				for (PhoenixChatMessage nextMessage = model.NextPreview();
					nextMessage != null && shown < maxShown;
					nextMessage = model.NextPreview())
				{
					shown++;
					GameObjectUtil.InstantiateWithDataComposition(previewPrefab, transform, nextMessage.Composition);
				}
			}
		}
	}
}
