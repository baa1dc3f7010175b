/*
 * Claims referral rewards by sending a simple claim message and listening for reward
 * notifications. It expects one notification per unclaimed reward counted at click time. After
 * that many arrive, it stops listening and runs a flow that presents all pending rewards and then
 * goes to the landing screen.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;
using phoenix.rewards.commands;
using phoenix.social.data;
using phoenix.social.messages;

namespace phoenix.social.referral
{
    class FriendReferralClaimRewards : Subscriber<FriendReferralUnclaimedRewardData>
    {
        private const string ClaimFriendReferralRewardsMessage = "ClaimFriendReferralRewards";

        private SessionProvider session;
        private int rewardsToExpect;

        protected override void start()
        {
            base.start();
            session = Finder.FindOrThrow<SessionProvider>();
        }

        public void Event_ClaimRewards()
        {
            // Needs a non-null count, since Nullable.Value throws on null.
            rewardsToExpect = model.UnclaimedRewardsAttribute.Value.Value;
            session.AddListener<FriendReferralRewards>(handleClaimFriendReferralRewards);
            session.WriteSimpleMessage(ClaimFriendReferralRewardsMessage);
        }

        private void handleClaimFriendReferralRewards(FriendReferralRewards response)
        {
            rewardsToExpect--;
            // For example, with 3 unclaimed, the third notification brings the counter to 0 and
            // ends the wait. A starting count of 0 ends it on the first notification.
            if(rewardsToExpect <= 0)
            {
                session.RemoveListener<FriendReferralRewards>(handleClaimFriendReferralRewards);
                var friendReferralFlow = new PresentAllPendingRewardsToPlayer(true)
                    .Then(new GoToLanding())
                    .AsCommand();
                CommandUtil.Execute(friendReferralFlow);
            }
        }
    }
}
