/*
 * Makes the chat panel interactable only when the selection holds a Friend that is in the social
 * provider's friend list and is available. In that case it also moves focus to the message input.
 * Its version adds the FriendsData version and the selected friend's version to the base version,
 * so a change in either also changes the total.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using phoenix.UI;

using solnerex.core;
using solnerex.core.account;
using solnerex.core.data;
using solnerex.core.data.composition;

using phoenix.chat;
using phoenix.chat.data;
using phoenix.social;
using phoenix.data.social;

namespace phoenix.projects.phoenix.data.social
{
    [RequireComponent(typeof(CanvasGroup))]
	internal sealed class EnableSocial : VersionedSubscriber<SelectedData>
	{
		#region Data
		[SerializeField] 
		[Tooltip("The input field used to enter message input.")]
		private InputField messageInputField;

		private PhoenixSocialProvider socialProvider;

		private Friend friend;
		#endregion

		#region Unity Callbacks
		protected override void start()
		{
			base.start();
			socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();
		}

		protected override ulong version
		{
			get
			{
				// Example: base 5, FriendsData 3, friend 2 gives 10. A missing friend or
				// FriendsData adds 0.
				return base.version + getFriendsDataVersion() + (ulong)(friend == null ? 0 : friend.Version);
			}
		}

		protected override void dirtyUpdate()
		{
			bool enable = false;

			// A selection that is null or holds no Friend leaves enable false.
			if (model.Selected != null && model.Selected.TryGetOne(out friend))
			{
				enable = isSelectedUserAFriend() && friend.IsAvailable();
			}

			base.GetComponent<CanvasGroup>().interactable = enable;
			// Set the focus on the message input field if the selected friend is available.
			if (enable && messageInputField != null)
			{
				EventSystem.current.SetSelectedGameObject(messageInputField.gameObject);
			}
		}
		#endregion

		#region Utilities
		private bool isSelectedUserAFriend()
		{
			bool isFriend = false;
			// Linear scan matching on AccountID only.
			foreach (Friend f in socialProvider.Friends)
			{
				if (f.AccountID == friend.AccountID)
				{
					isFriend = true;
					break;
				}
			}
			return isFriend;
		}
		private ulong getFriendsDataVersion()
		{
			ulong client_version = 0;
			FriendsData data = null;
			// Returns 0 when the composition holds no FriendsData.
			if(this.model.Composition.TryGetOne(out data))
			{
				client_version = data.Version;
			}
			return client_version;
		}
		#endregion
	}
}
