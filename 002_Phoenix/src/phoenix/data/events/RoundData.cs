using System.Collections.Generic;
using phoenix.enums;
using solnerex.core.data.composition;

namespace phoenix.data.events
{
    /// One round (node) of an event run: its number, state, kind and the chests won by reaching it.
    public class RoundData : VersionedDataComponent
    {
        public readonly VersionedList<ChestRewardStates> Rewards = new VersionedList<ChestRewardStates>();

        private bool showInPreWinState;

        public RoundData(int roundNumber, OpponentStatus roundState, bool isLoss, bool isBossRound, bool isMiniBossRound,
            bool lastWonRound, IEnumerable<ChestRewardStates> rewards)
        {
            RoundNumber = roundNumber;
            RoundState = roundState;
            IsLoss = isLoss;
            IsBossRound = isBossRound;
            IsMiniBossRound = isMiniBossRound;
            LastWonRound = lastWonRound;
            Rewards.Set(rewards);
        }

        public int RoundNumber { get; private set; }

        public OpponentStatus RoundState { get; private set; }

        public bool IsLoss { get; private set; }

        public bool IsBossRound { get; private set; }

        public bool IsMiniBossRound { get; private set; }

        /// The last round the player won, whose node plays the win celebration.
        public bool LastWonRound { get; private set; }

        /// Shown as not yet won while the win celebration plays.
        public bool ShowInPreWinState
        {
            get { return showInPreWinState; }
            set
            {
                // Setting the value it already holds does nothing, so the version only moves on a
                // real change.
                if (showInPreWinState == value) return;
                showInPreWinState = value;
                markDirty();
            }
        }

        public override ulong Version
        {
            // Own version plus the rewards list's version. A change to either gives a new total,
            // e.g. 3 + 2 = 5 becomes 6 when a reward is added.
            get { return base.Version + Rewards.Version; }
        }
    }
}
