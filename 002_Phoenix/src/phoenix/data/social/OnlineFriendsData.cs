/*
 * Filters the friend list to the online friends on every read, building a new list each time. Its
 * version is the friend list's version, so it moves whenever that one does.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;

namespace phoenix.data.social
{
    /// The player's friends who are online now, from the friend list.
    public class OnlineFriendsData : DataComponent, IVersionedModel
    {
        private readonly FriendsData friendsData;

        public OnlineFriendsData(FriendsData friendsData)
        {
            this.friendsData = friendsData;
        }

        public IList<Friend> OnlineFriends
        {
            get { return friendsData.Friends.Where(friend => friend.IsOnline).ToList(); }
        }

        public ulong Version { get { return friendsData.Version; } }
    }
}
