/*
 * Holds the leaderboards scene's selected tab and friend-mode flag as a versioned component. Each
 * setter calls markDirty after storing the value, even when the value is unchanged. The tab
 * defaults to "Constructed", one of the keys the friend data is stored under.
 */
using solnerex.core.data.composition;

namespace phoenix.leaderboards.composition
{
    public class LeaderboardSceneData : VersionedDataComponent
    {
        private bool friendMode;
        private string tab = "Constructed";

        public LeaderboardSceneData()
        {

        }

        public bool FriendMode
        {
            get { return friendMode; }
            set
            {
                friendMode = value;
                markDirty();
            }
        }


        public string Tab
        {
            get { return tab; }
            set
            {
                tab = value;
                markDirty();
            }
        }

        public override string ToString()
        {
            return string.Format("{0} - Tab:{1} FriendMode:{2}", base.ToString(), Tab, FriendMode);
        }
    }
}
