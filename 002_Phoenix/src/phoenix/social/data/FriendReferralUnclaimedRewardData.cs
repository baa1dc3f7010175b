/*
 * Wraps the account attribute that holds the unclaimed referral reward count, which may be null.
 * It reports that attribute's version as its own, so versioned subscribers refresh when the
 * attribute changes.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace phoenix.social.data
{
    class FriendReferralUnclaimedRewardData : DataComponent, IVersionedModel
    {
        public FriendReferralUnclaimedRewardData(IAttribute<int?> attr)
        {
            UnclaimedRewardsAttribute = attr;
        }

        public IAttribute<int?> UnclaimedRewardsAttribute { get; private set; }
        public ulong Version
        {
            get { return UnclaimedRewardsAttribute.Version; }
        }
    }
}
