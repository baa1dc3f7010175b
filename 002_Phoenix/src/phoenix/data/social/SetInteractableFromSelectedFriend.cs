/*
 * Lets the sibling Selectable be used only while the selection is a friend and not a pending
 * invite.
 */
#region

using solnerex.core.data;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace phoenix.data.social
{
    [RequireComponent(typeof(Selectable))]
    public sealed class SetInteractableFromSelectedFriend : VersionedSubscriber<SelectedData>
    {
        protected override void dirtyUpdate()
        {
            // A null selection, or one that carries FriendInvite, disables it even if it also has
            // Friend.
            GetComponent<Selectable>().interactable = model.Selected != null 
                && model.Selected.Has<Friend>() && !model.Selected.Has<FriendInvite>();
        }
    }
}
