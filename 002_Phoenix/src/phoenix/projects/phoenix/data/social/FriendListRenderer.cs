/*
 * Rebuilds the friends panel whenever the FriendsData version changes. Each update destroys every
 * spawned invite and friend item and clears the tracking maps. It then instantiates invite items
 * sorted by inviter screen name, but only if an invite prototype is assigned. Friend items follow,
 * sorted by presence and name. Each item receives its model's Composition, so its own subscribers
 * bind to that invite or friend.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using phoenix.data.social;
using UnityEngine;
using UnityEngine.Serialization;

namespace phoenix.projects.phoenix.data.social
{
	internal sealed class FriendListRenderer : VersionedSubscriber<FriendsData>
	{
		[SerializeField]
		Transform subscriberRoot;

		[FormerlySerializedAs("prefab"), SerializeField]
		SubscriptionProvider friendItemProto;
		
		[SerializeField]
		SubscriptionProvider friendInviteItemProto;

		/// <summary>
		/// The maps are keyed by model to remember spawned items for the next rebuild. Add throws
		/// if the same model appears twice.
		/// </summary>
		readonly Dictionary<FriendInvite, SubscriptionProvider> inviteInstances = new Dictionary<FriendInvite, SubscriptionProvider>();
		readonly Dictionary<Friend, SubscriptionProvider> friendInstances = new Dictionary<Friend, SubscriptionProvider>();

		protected override void dirtyUpdate()
		{
			foreach (var instance in inviteInstances.Values)
			{
				// Unity's Destroy is deferred to the end of the frame, so old and new items
				// coexist briefly under subscriberRoot.
				Destroy(instance.gameObject);
			}
			inviteInstances.Clear();

			foreach (var instance in friendInstances.Values)
			{
				Destroy(instance.gameObject);
			}
			friendInstances.Clear();

			if (friendInviteItemProto != null)
			{
				var invitations = from x in model.Invitations
								  orderby x.Inviter.Screenname
								  select x;

				foreach (var invitation in invitations)
				{
					var instance = GameObjectUtil.InstantiateWithDataComposition(friendInviteItemProto, subscriberRoot, invitation.Composition);
					inviteInstances.Add(invitation, instance);
				}				
			}	

			// false sorts before true, so the order is Online first, then Away, Observing, InGame
			// and Offline last. For example, Away has keys (false, false, false, true) and sorts
			// after Online's (false, false, false, false). Ties fall back to screen name.
			var friends = from f in model.Friends
						  orderby f.CurrentStatus == Presence.Offline, f.CurrentStatus == Presence.InGame, f.CurrentStatus == Presence.Observing, f.CurrentStatus == Presence.Away, f.Screenname
						  select f;

			foreach (var friend in friends)
			{
				var instance = GameObjectUtil.InstantiateWithDataComposition(friendItemProto, subscriberRoot, friend.Composition);
				friendInstances.Add(friend, instance);
			}
		}
	}
}
