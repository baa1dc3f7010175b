using solnerex.core;
using solnerex.core.match;
using phoenix.data;
using UnityEngine;

namespace phoenix
{
    /// The playmat's view of the match it animates: the game and whether the player only watches it.
    public class AnimationMatchData : MonoBehaviour
    {
        public static AnimationMatchData Find()
        {
            return Finder.FindOrThrow<AnimationMatchData>();
        }

        public GameID GameID { get { return CurrentMatch.Find().GameID; } }

        public bool Observing { get { return CurrentMatch.Find().IsObserving; } }
    }
}
