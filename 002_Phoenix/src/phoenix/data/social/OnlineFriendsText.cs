/*
 * Writes the online friend count into the sibling Text through Format on each dirty update. When
 * the social provider reports Bulwarked, the count is shown as zero whatever the model holds.
 */
#region

using solnerex.core;
using phoenix.projects.phoenix.data.social;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace phoenix.data.social
{
    [RequireComponent(typeof(Text))]
    internal sealed class OnlineFriendsText : VersionedSubscriber<OnlineFriendsData>
    {
        private Text text;
        private PhoenixSocialProvider socialProvider;

        /// <summary>
        /// Composite format string whose {0} receives the count, so 3 renders as "(3)".
        /// </summary>
        public string Format = "({0})";

        private void Awake()
        {
            text = GetComponent<Text>();
        }

        protected override void start()
        {
            socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();
        }

        protected override void dirtyUpdate()
        {
            var onlineFriendsCount = socialProvider.Bulwarked ? 0 : model.OnlineFriends.Count;

            text.text = string.Format(Format, onlineFriendsCount);
        }
    }
}
