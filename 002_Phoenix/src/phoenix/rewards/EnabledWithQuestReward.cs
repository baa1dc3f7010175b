/*
 * Activates a target object depending on whether the reward's current offer is a completed
 * achievement.
 */
using UnityEngine;
using solnerex.core.achievements.messages.incoming;

namespace phoenix.rewards
{
    sealed class EnabledWithQuestReward : VersionedSubscriber<RewardData>
    {
        [SerializeField]
        private GameObject objectToEnable;

        [SerializeField]
        private bool enabledWith = true;

        protected override void dirtyUpdate()
        {
            AchievementCompleted completed = model.CurrentOffer as AchievementCompleted;
            // With enabledWith set to false the logic is inverted: the object shows only when the
            // offer is not a completed achievement.
            objectToEnable.SetActive((completed != null) == enabledWith);
        }
    }
}
