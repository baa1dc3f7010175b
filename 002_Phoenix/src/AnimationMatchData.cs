using phoenix.data;
using solnerex.core;
using solnerex.core.match;
using UnityEngine;

namespace phoenix
{
    /// The match as the animations show it: the current match's entities, seen from the local player's seat.
    public class AnimationMatchData : MonoBehaviour
    {
        public static AnimationMatchData Find()
        {
            return Finder.FindOrThrow<AnimationMatchData>();
        }

        CurrentMatch match
        {
            get { return CurrentMatch.Find(); }
        }

        public GameID GameID
        {
            get { return match.GameID; }
        }

        /// Whether the local player only watches the game.
        public bool Observing
        {
            get { return match.IsObserving; }
        }

        /// The entity of the local player (of player 1 when observing).
        public EntityComponent SelfPlayerEntity
        {
            get { return match.AnimationEntities.Player1.Player; }
        }
    }
}
