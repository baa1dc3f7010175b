/*
 * Backs the refer-a-friend prompt. On Start it hides the link-sharing content on one specific
 * device model. A coroutine then requests the reward tiers from the session, waits each frame
 * until the response handler stores them, and publishes them as a data composition on the attached
 * SubscriptionProvider. When the prompt initializes, the email field is prefilled from the
 * prompt's name data. Sending a referral runs a command with that email and the typed message, or
 * the placeholder text if the message is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.session;
using solnerex.core.ui.prompt;
using solnerex.core.ui.prompt.behaviours;
using phoenix.data.common;
using phoenix.social.commands;
using phoenix.social.data;
using phoenix.social.messages;
using phoenix.UI.prompt.prompts;

namespace phoenix.social.referral
{
    [RequireComponent(typeof(SubscriptionProvider))]
    class FriendReferralProvider : PromptBehaviour<ReferAFriendPrompt>
    {
        [SerializeField]
        private GameObject referralEmailConfirm;

        [SerializeField]
        private InputField referralEmail;

        [SerializeField]
        private Text referralMessage;

        [SerializeField]
        private Text referralMessagePlaceholder;

        [SerializeField]
        private GameObject referralLinkShareContent;

        private const string GetFriendReferralRewardsMessage = "GetFriendReferralRewards";

        private const string NVidiaShieldTvDeviceModel = "NVIDIA SHIELD Android TV";
        
        private SessionProvider session;
        private SubscriptionProvider subscriptionProvider;

        private FriendReferralRewardConfiguration friendReferralRewardConfiguration;

        void Start()
        {
            session = Finder.FindOrThrow<SessionProvider>();
            subscriptionProvider = GetComponent<SubscriptionProvider>();

            if (SystemInfo.deviceModel == NVidiaShieldTvDeviceModel)
            {
                referralLinkShareContent.SetActive(false);
            }

            StartCoroutine(SetupFriendReferral());
        }

        protected override void initialize()
        {
            base.initialize();
            referralEmail.text = Prompt.PromptData.GetOne<BasicName>().Name;
        }

        private IEnumerator SetupFriendReferral()
        {
            // The listener is registered before the request is written, so the reply is handled
            // whenever it arrives. The handler removes itself after the first response.
            session.AddListener<FriendReferralRewardConfiguration>(handleFriendReferralRewards);
            session.WriteSimpleMessage(GetFriendReferralRewardsMessage);

            // If no response ever comes, this loop keeps yielding and the subscription data is
            // never set.
            while (friendReferralRewardConfiguration == null)
            {
                yield return null;
            }

            subscriptionProvider.Data =
                new DataComposition { new FriendReferralRewardConfigurationData(friendReferralRewardConfiguration.Rewards) };
        }
        
        private void handleFriendReferralRewards(FriendReferralRewardConfiguration response)
        {
            session.RemoveListener<FriendReferralRewardConfiguration>(handleFriendReferralRewards);
            friendReferralRewardConfiguration = response;
        }

        public void Event_SendReferral()
        {
            // Empty email input does nothing: no confirmation is shown and no command runs.
            if (CollectionUtil.IsEmpty(referralEmail.text))
            {
                return;
            }

            referralEmailConfirm.SetActive(true);
            CommandUtil.Execute(new FriendReferralCommand(referralEmail.text, CollectionUtil.IsEmpty(referralMessage.text) ? referralMessagePlaceholder.text : referralMessage.text));
            // Only the email is cleared after sending; the message text stays.
            referralEmail.text = string.Empty;
        }
    }
}
