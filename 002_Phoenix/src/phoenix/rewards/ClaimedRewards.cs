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

        private int pageOffset;

        public void ClaimReward()
        {
            // Claims stop at the offer's total. With 3 rewards, a fourth call changes nothing and
            // marks nothing dirty.
            if (Claimed < rewards.TotalRewardCount())
            {
                Claimed++;
                markDirty();
            }
        }

        /// The next page of rewards starts after those claimed so far.
        public void NextPage()
        {
            // The offset takes the claim count at the moment of the call. For example, after 4
            // claims the next page starts at reward 4.
            pageOffset = Claimed;
            markDirty();
        }

        public int GetPageOffset()
        {
            return pageOffset;
        }

        public void Reset()
        {
            // Both the count and the page go back to zero, ready for a new offer.
            Claimed = 0;
            pageOffset = 0;
            markDirty();
        }
    }
}
