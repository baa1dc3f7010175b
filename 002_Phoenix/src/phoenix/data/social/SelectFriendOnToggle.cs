/*
 * Keeps a toggle in step with the chat's shared selection. The toggle is on when the selection
 * equals this object's SubscriptionProvider data. Turning it on selects this object through its
 * Selector and expands the chat.
 */
using solnerex.core;
using solnerex.core.data;
using solnerex.core.platform.providers;
using phoenix.chat;
using phoenix.subscription;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.social
{
    [RequireComponent(typeof(Selector), typeof(Toggle))]
    public class SelectFriendOnToggle : VersionedView<SelectedData>
    {
        private Toggle toggle;

        protected override void Start()
        {
            base.Start();
            toggle = GetComponent<Toggle>();

            var phoenixChat = Finder.FindOrThrow<PhoenixChatProvider>();
            // Model is bound in Start, after base.Start, to the SelectedData inside the chat's
            // data.
            Model = phoenixChat.ChatData.GetOne<SelectedData>();
        }

        protected override void dirtyUpdate()
        {
            var selectedFriend = Model.Selected == GetComponent<SubscriptionProvider>().Data;
            toggle.isOn = selectedFriend;
        }

        public void SelectFriend()
        {
            // Turning the toggle off does nothing here, so deselection has to come from elsewhere.
            if (toggle.isOn)
            {
                GetComponent<Selector>().Select();
                Finder.FindOrThrow<PhoenixChatProvider>().Collapsed = false;
            }
        }
    }
}
