/*
 * While chat is shown, each dirty update publishes the active chat friend's data to Player and
 * marks that friend's messages as read.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using phoenix.UI;

using phoenix.chat.data;

using solnerex.core.account;
using solnerex.core.data.composition;

namespace phoenix.projects.phoenix.data.social
{
	internal sealed class ChatPlayerRenderer : VersionedSubscriber<ChatData>
	{
        public SubscriptionProvider Player;

        protected override void dirtyUpdate()
		{
            updateData();
		}
	    private void updateData()
	    {
	        // While chat is hidden, Player keeps its last data and nothing is marked read.
	        if (Model != null && Model.ChatShown)
	        {
                Player.Data = Model.ActiveChatFriend.Composition;
                this.Model.MarkReadFromUser(Model.ActiveChatFriend.AccountID);
            }
	    }
	}
}
