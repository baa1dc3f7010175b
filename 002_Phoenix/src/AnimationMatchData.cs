using phoenix.data;
using phoenix.match.targeting.stack;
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

        /// The match's entities as the animations show them.
        public PhoenixEntities Entities
        {
            get { return match.AnimationEntities; }
        }

        /// The abilities on the stack as the animations show them.
        public StackEffects StackEffects { get; } = new StackEffects();

        /// The entity of the local player (of player 1 when observing).
        public EntityComponent SelfPlayerEntity
        {
            get { return match.AnimationEntities.Player1.Player; }
        }
    }
}
