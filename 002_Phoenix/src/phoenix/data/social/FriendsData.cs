using System.Linq;
using solnerex.core.Model;
using solnerex.core.data.composition;

namespace phoenix.data.social
{
	public class FriendsData : DataComponent, IVersionedModel
	{
		public readonly VersionedReference<FriendChallenge> Challenger;

		public readonly VersionedList<Friend> Friends;

		public readonly VersionedList<FriendInvite> Invitations;

		private ulong friendsVersion;

		private ulong cachedFriendsVersion;
		private ulong[] cachedPerFriendVersions;

		public FriendsData(VersionedList<Friend> friends, VersionedList<FriendInvite> invitations, VersionedReference<FriendChallenge> challenger)
		{
			Friends = friends;
			Invitations = invitations;
			Challenger = challenger;
		}

		public ulong Version
		{
			get
			{
				updateFriendsVersion();
				// Each read first refreshes friendsVersion. The sum moves whenever any one part is
				// bumped, e.g. 3+5+1=9 becomes 10.
				return friendsVersion + Invitations.Version + Challenger.Version;
			}
		}

		private void updateFriendsVersion()
		{
			// Snapshot in list order, so a reorder with the same versions also counts as a change.
			var currentPerInstanceVersions = Friends.Select(f => f.Version).ToArray();

			//We have to track two versions, the version of the List, which changes when elements are added or removed,
			//and the per-instance version, which changes when a model changes.  If either of these change, friendsVersion has to change,
			//so that Version changes as well.
			if((Friends.Version != cachedFriendsVersion) || cachedPerFriendVersions == null || !currentPerInstanceVersions.SequenceEqual(cachedPerFriendVersions))
			{
				// This is one step per read that sees a change, however many changes happened
				// since the last read.
				friendsVersion++;
			}

			cachedFriendsVersion = Friends.Version;
			cachedPerFriendVersions = currentPerInstanceVersions;
		}

		public override string ToString()
		{
			return string.Format("FriendData - Friends: {0} Invites: {1} Challenger: {2}",
				string.Join(", ", Friends.Select(x => string.Format("{0} {1}", x.Screenname, x.CurrentStatus)).ToArray()),
				string.Join(", ", Invitations.Select(x => x.Inviter.Screenname).ToArray()), Challenger.Reference);
		}
	}
}
