/*
 * Exercises bob's referral claim on a panel with the unclaimed-reward data, a claim button, and a
 * SetActiveFromReferredUnclaimed that shows the button while a reward waits. The claim is followed
 * through the draft claim tests' presenting helper until the landing scene loads. The single
 * reward presented must be 100 of the premium currency, paid into the wallet. Afterwards the
 * button must be hidden, the account's unclaimed count back to 0 and its referred count still 1.
 */
using System.Linq;
using phoenix;
using phoenix.attributes;
using phoenix.social.referral;
using solnerex.core.account;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// Bob referred a friend: the servers' stand-in gives him the one tier reached when he claims it, presented and paid
    /// into his wallet.
    public class ReferralClaimTests : Server.ServerTest
    {
        [Fact]
        public void ClaimingTheReachedTierPresentsAndPaysItsRewardsHidesTheButtonAndGoesToTheLanding()
        {
            LogIn("bob", "builder");
            var panel = Create<SubscriptionProvider>("referral");
            panel.gameObject.AddComponent<SetupFriendReferralUnclaimedRewardData>();
            var button = new GameObject("claim");
            button.transform.SetParent(panel.transform, false);
            var claim = button.AddComponent<FriendReferralClaimRewards>();
            var shown = new GameObject("shown").AddComponent<SetActiveFromReferredUnclaimed>();
            shown.transform.SetParent(panel.transform, false);
            typeof(SetActiveFromReferredUnclaimed).GetField("claimButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(shown, button);
            // Two frames let the referral data load and the visibility component react before the
            // button is checked.
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(button.activeSelf);

            bool landing = false;
            // The |= records whether any loaded scene was the landing, so a later load of another
            // scene cannot clear the flag.
            SceneManager.sceneLoaded += (scene, mode) => landing |= scene.name == PhxScenes.Landing.GetSceneNameForPhxScene();
            claim.Event_ClaimRewards();
            solnerex.core.products.IHasRewards presented = null;
            Assert.True(Play.DraftClaimTests.presenting(() => landing, ref presented), "no landing");
            var last = Assert.IsType<phoenix.data.rewards.PhoenixCurrencyReward>(Assert.IsType<phoenix.social.messages.FriendReferralRewards>(presented).Rewards.Single());
            Assert.Equal(100, last.RewardAmount);
            Assert.Equal(100, solnerex.core.commerce.WalletProvider.Find().Get((int)phoenix.commerce.CurrencyTypes.PhoenixBux).GetValue());
            Assert.False(button.activeSelf);
            Assert.Equal(0, AccountProvider.Find().Account.GetAttribute<int?>(PhoenixAttributes.ReferredUnclaimed).Value);
            Assert.Equal(1, AccountProvider.Find().Account.GetAttribute<int?>(PhoenixAttributes.ReferredCount).Value);
        }
    }
}
