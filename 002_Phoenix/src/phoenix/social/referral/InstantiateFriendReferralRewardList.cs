/*
 * Rebuilds the referral reward list on each model change. It destroys the previously created
 * items, then instantiates one prefab per reward tier under the parent transform. Each item gets a
 * data composition holding the tier and its unlocked state, its index wrapped as SpriteIndexData,
 * and its description. A tier counts as unlocked when the account's referred count is known and at
 * least the tier's required friends. When the count is known, it is also saved to preferences.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.preferences;
using phoenix.social.data;
using phoenix.data.basic;
using phoenix.data.common;
using phoenix.ui;

namespace phoenix.social.referral
{ 
    class InstantiateFriendReferralRewardList : Subscriber<FriendReferralRewardConfigurationData>
    {
        [SerializeField]
        private SubscriptionProvider rewardPrefab;

        [SerializeField]
        private Transform parentTransform;

        private AccountProvider accountProvider;
        private List<GameObject> rewardItems = new List<GameObject>();

        protected override void start()
        {
            base.start();
            accountProvider = Finder.FindOrThrow<AccountProvider>();
        }

        protected override void modelChanged()
        {
            base.modelChanged();
            foreach (var rewardItem in rewardItems)
            {
                GameObjectUtil.Destroy(rewardItem);
            }
            rewardItems.Clear();

            var referredCount = accountProvider.Account.GetAttribute<int?>(PhoenixAttributes.ReferredCount).Value;
            for (int i = 0; i < model.Rewards.Count; i++)
            {
                var rewardItem = GameObjectUtil.Instantiate(rewardPrefab, parentTransform);
                rewardItem.Data = new DataComposition
                    (
                        new FriendReferralRewardData
                            (
                                model.Rewards[i],
                                hasUnlocked(model.Rewards[i].RequiredFriends, referredCount)
                            ),
                        new SpriteIndexData(i),
                        new BasicDescription((string)model.Rewards[i].Description)
                    );
                rewardItems.Add(rewardItem.gameObject);
            }

            if (referredCount != null)
            {
                Prefs.Instance.UnlockedReferralRewards.Set((int)referredCount);
            }
        }

        /// <summary>
        /// For example, with 3 friends referred, tiers needing 1 and 3 are unlocked and a tier
        /// needing 5 is not. A null count unlocks none.
        /// </summary>
        private bool hasUnlocked(int requiredFriends, int? referredCount)
        {
            return (referredCount != null && requiredFriends <= referredCount);
        }
    }
}
