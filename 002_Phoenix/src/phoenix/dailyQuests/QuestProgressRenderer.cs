/*
 * Writes "current / max" progress from PhoenixDailyQuests for the model's ID into the sibling
 * Text. An assigned ProgressBar is filled by current over max, so 3 of 4 gives 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.dailyQuests
{
    public sealed class QuestProgressRenderer : VersionedSubscriber<QuestData>
    {
        public Image ProgressBar = null;

        protected override void dirtyUpdate()
        {
            var quests = PhoenixDailyQuests.Find();
            var text = GetComponent<Text>();
            string desc = string.Format("{0} / {1}", quests.All[model.ID].Current, quests.All[model.ID].Max);
            text.text = desc;

            if (ProgressBar != null)
                ProgressBar.fillAmount = quests.All[model.ID].Current/(float)quests.All[model.ID].Max;

        }
    }
}
