/*
 * Exposes a shared, versioned online-friend count as count-lookup data.
 */
using solnerex.core.Model;
using phoenix.data.common;
using System;

namespace phoenix.data.social
{
    public class OnlineFriendsCountData : CountLookup
    {
        private readonly VersionedReference<int> FriendCount;

        public OnlineFriendsCountData(VersionedReference<int> friendCount)
        {
            FriendCount = friendCount;
        }

        /// <summary>
        /// Reads the current value from the shared reference each time, not a copy taken at
        /// construction.
        /// </summary>
        protected override int getCount()
        {
            return FriendCount.Reference;
        }

        public override ulong Version
        {
            get
            {
                // Adds the reference's version to the base version, so any change to the friend
                // count also raises this object's version.
                return base.Version + FriendCount.Version;
            }
        }
    }
}
