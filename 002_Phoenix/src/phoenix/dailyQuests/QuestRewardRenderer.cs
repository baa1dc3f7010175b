/*
 * Fires "Celebrate" the first time a quest is shown and "DontCelebrate" afterwards. The quest is
 * recorded as observed before the trigger, so later refreshes take the other path. Without an
 * Animator child, nothing is recorded.
 */
using solnerex.core.achievements;
using UnityEngine;

namespace phoenix.dailyQuests
{
    public sealed class QuestRewardRenderer : VersionedSubscriber<QuestData>
    {
        protected override void dirtyUpdate()
        {
            PhoenixDailyQuests observedQuestsRecord = PhoenixDailyQuests.Find();
            Animator animator = GetComponentInChildren<Animator>();
            if (animator != null)
            {
                if (!observedQuestsRecord.HasPlayerEverObservedQuest(model.ID))
                {
                    observedQuestsRecord.OnPlayerObservedQuest(model.ID);
                    animator.SetTrigger("Celebrate");
                }
                else
                {
                    animator.SetTrigger("DontCelebrate");
                }
            }
        }
    }
}
