/*
 * Copies the quest's Description into the Text component on the same object on each dirtyUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.dailyQuests
{
    public sealed class QuestDescriptionRenderer : VersionedSubscriber<QuestData>
    {
        private Text text;

        private void Awake()
        {
            text = GetComponent<Text>();
        }
        
        protected override void dirtyUpdate()
        {
            text.text = model.Description;
        }
    }
}
