using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace solnerex.core.achievements.dailyQuests
{
    /// The account's current daily quests, from its CurrentDailyQuests attribute.
    public class DailyQuests : DataComponent, IVersionedModel
    {
        static readonly AchievementID[] none = new AchievementID[0];
        readonly IAttribute<AchievementID[]> current;

        public DailyQuests(IAttribute<AchievementID[]> current)
        {
            this.current = current;
        }

        public AchievementID[] QuestIDs { get { return current.Value ?? none; } }

        public ulong Version { get { return current.Version; } }
    }
}
