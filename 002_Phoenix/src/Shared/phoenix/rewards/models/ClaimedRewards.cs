using solnerex.core.data.composition;

namespace phoenix.rewards
{
    /// How many of the presented offer's rewards the player has claimed so far.
    public class ClaimedRewards : VersionedDataComponent
    {
        readonly RewardData rewards;

        public ClaimedRewards(RewardData rewards)
        {
            this.rewards = rewards;
        }

        public int Claimed { get; private set; }

        public void ClaimReward()
        {
            if (Claimed < rewards.TotalRewardCount())
            {
                Claimed++;
                markDirty();
            }
        }

        public void Reset()
        {
            Claimed = 0;
            markDirty();
        }
    }
}
