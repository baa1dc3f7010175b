/*
 * Writes the model's required-friend count into the attached Text whenever the model changes; for
 * example, a tier needing 5 referrals shows "5".
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.attributes;
using phoenix.attributes;
using phoenix.data.common;
using phoenix.ui;
using phoenix.social.data;

namespace phoenix.social.referral
{
    [RequireComponent(typeof(Text))]
    class FriendReferralRewardNumber : Subscriber<FriendReferralRewardData>
    {
        private Text numberText;

        protected override void start()
        {
            base.start();
            numberText = GetComponent<Text>();
        }

        protected override void modelChanged()
        {
            base.modelChanged();
            numberText.text = model.RequiredFriends.ToString();
        }
    }
}
