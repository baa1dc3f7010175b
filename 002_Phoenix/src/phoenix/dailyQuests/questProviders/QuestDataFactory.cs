/*
 * Returns the data composition for a quest. The achievement comes from the status when it carries
 * one, and otherwise from the Achievements registry by id. The composition is cloned on request,
 * and a DeckRewardData built from the achievement's deck attributes is added when none is present.
 */
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.data.composition;
using phoenix.achievements.data;
using phoenix.attributes;

namespace phoenix.dailyQuests.questProviders
{
    /// Builds the data composition a quest renderer shows: the achievement's data, its progress and its theme-deck reward.
    public static class QuestDataFactory
    {
        public static DataComposition CreateData(AchievementID id, AchievementStatus status, bool clone)
        {
            // The registry lookup by id runs only when status or its achievement is null.
            AchievementComponent achievement = status != null && status.Achievement != null ? status.Achievement : Achievements.Find().All[id];
            DataComposition source = achievement.Composition ?? new DataComposition(achievement);
            // Without clone, the Add below changes the achievement's own composition when it has
            // one.
            DataComposition data = clone ? source.Clone() : source;
            // The reward is added at most once, so repeated calls on the same composition don't
            // stack copies.
            if (!data.Has<DeckRewardData>())
            {
                data.Add(new DeckRewardData(
                    achievement.GetAttribute(PhoenixAttributes.DeckName),
                    achievement.GetAttribute(PhoenixAttributes.DeckDefinitionID),
                    achievement.GetAttribute(PhoenixAttributes.CardImage),
                    achievement.GetAttribute(PhoenixAttributes.ColorList)));
            }
            return data;
        }
    }
}
