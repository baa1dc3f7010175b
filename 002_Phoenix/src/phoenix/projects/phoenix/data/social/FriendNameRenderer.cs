/*
 * Shows the friend's screen name in the sibling Text. If a button is set, it is enabled only while
 * the friend is not Offline.
 */
using phoenix.data.social;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.projects.phoenix.data.social
{
	[RequireComponent(typeof(Text))]
	internal sealed class FriendNameRenderer : VersionedSubscriber<Friend>
	{
		public Button button;
		Text text;

		protected override void start()
		{
			base.start();
			text = GetComponent<Text>();
			// start tolerates a missing model, but dirtyUpdate reads model without a null check.
			text.text = model != null ? model.Screenname : string.Empty;
		}

		protected override void dirtyUpdate()
		{
			text.text = model.Screenname;

			if(button != null)
			{
				button.interactable = model.IsAvailable();
			}
		}
	}
}
