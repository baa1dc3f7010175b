/*
 * Shows the claim button only while the unclaimed referral reward count is known and above zero. A
 * null or zero count hides it, checked on each dirty update.
 */
using UnityEngine;
using phoenix.social.data;

namespace phoenix.social.referral
{
    class SetActiveFromReferredUnclaimed : VersionedSubscriber<FriendReferralUnclaimedRewardData>
    {
        [SerializeField]
        private GameObject claimButton;

        protected override void dirtyUpdate()
        {
            var referredUnclaimedCount = model.UnclaimedRewardsAttribute.Value;

            if(referredUnclaimedCount != null
                && referredUnclaimedCount > 0)
            {
                claimButton.SetActive(true);
            }
            else
            {
                claimButton.SetActive(false);
            }
        }
    }
}
