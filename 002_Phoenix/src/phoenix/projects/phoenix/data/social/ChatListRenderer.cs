/*
 * Rebuilds the child ItemList from the compositions of all active chat messages on every dirty
 * update.
 */
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;
using phoenix.chat.data;

using System.Collections.Generic;
using System.Linq;

namespace phoenix.projects.phoenix.data.social
{
    internal sealed class ChatListRenderer : VersionedSubscriber<ChatData>
    {
        protected override void dirtyUpdate()
        {
            IEnumerable<DataComposition> items = Model.ActiveChatMessages.Select(item => item.Composition);
            var list = this.GetComponentInChildren<ItemList>();
            list.SetData(items);
        }
    }
}
