using System.Collections.Generic;
using solnerex.core.achievements;
using solnerex.core.data.composition;

namespace phoenix.dailyQuests.questProviders
{
    /// A source of the quests a quest list shows: one data composition per achievement.
    public interface IQuestProvider
    {
        /// <summary>
        /// QuestInstantiator matches renderers to these keys.
        /// </summary>
        IDictionary<AchievementID, DataComposition> Get();
    }
}
