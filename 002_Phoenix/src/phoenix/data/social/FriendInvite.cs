using solnerex.core.data.composition;

namespace phoenix.data.social
{
	/// A friend request the player received; its composition holds the inviter too.
	public class FriendInvite : DataComponent
	{
		public FriendInvite(Friend inviter)
		{
			Inviter = inviter;
			// Created for its effect of joining the inviter and this invite in one composition.
			new DataComposition(inviter, this);
		}

		public Friend Inviter { get; private set; }
	}
}
