/*
 * Hides content once the chat data reports the chat as shown. If DestroyOnHide is set it destroys
 * the whole game object; otherwise it deactivates Content.
 */
using phoenix.chat.data;
using phoenix.data.social;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.projects.phoenix.data.social
{
	internal sealed class HideOnActiveChat : VersionedSubscriber<ChatData>
	{
		public GameObject Content;
		public bool DestroyOnHide = false;

		protected override void dirtyUpdate()
		{
			// Content is not reactivated when ChatShown turns false again.
			if (Model.ChatShown)
				HideContent();
		}

		public void HideContent()
		{
			if (DestroyOnHide)
				Destroy(gameObject);
			else
				Content.SetActive(false);
		}
	}
}
