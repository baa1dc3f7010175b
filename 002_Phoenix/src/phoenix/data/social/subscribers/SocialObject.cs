/*
 * Points the sibling SubscriptionProvider, which RequireComponent keeps on the object, at the chat
 * data composition.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using UnityEngine;
using phoenix.chat;


namespace phoenix.data.social.subscribers {
	[RequireComponent(typeof (SubscriptionProvider))]
	class SocialObject:MonoBehaviour {

		// waits until chat data is initialized to setup subscription provider
		IEnumerator Start() {

			PhoenixChatProvider chatProvider = Finder.FindOrThrow<PhoenixChatProvider>();

			// Start is suspended here until Initialized becomes true, so nothing is handed out
			// before the chat data exists.
			yield return new While(() => !chatProvider.Initialized);

			this.GetComponent<SubscriptionProvider>().Data = chatProvider.ChatData.Composition;
		}
	}
}
