/*
 * Reads the current quest ids from an account attribute and pairs each with its status from
 * AchievementStatuses, building a fresh dictionary on every read. Version follows the attribute
 * alone, so progress changes in the statuses do not raise it.
 */
using System.Collections.Generic;
using solnerex.core.achievements.status;
using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace solnerex.core.achievements.dailyQuests
{
    /// The account's current daily quests, from its CurrentDailyQuests attribute.
    public class DailyQuests : DataComponent, IVersionedModel
    {
        /// <summary>
        /// A shared empty array is returned while the attribute has no value, so QuestIDs is never
        /// null.
        /// </summary>
        static readonly AchievementID[] none = new AchievementID[0];
        readonly IAttribute<AchievementID[]> current;

        public DailyQuests(IAttribute<AchievementID[]> current)
        {
            this.current = current;
        }

        public AchievementID[] QuestIDs { get { return current.Value ?? none; } }

        /// The current quests and the player's progress in each, those AchievementStatuses knows.
        public IDictionary<AchievementID, AchievementStatus> All
        {
            get
            {
                var statuses = Finder.FindOrThrow<AchievementStatuses>().All;
                var all = new Dictionary<AchievementID, AchievementStatus>();
                foreach (var id in QuestIDs)
                {
                    AchievementStatus status;
                    // Quests without a known status are left out, and an id listed twice gives one
                    // entry.
                    if (statuses.TryGetValue(id, out status)) all[id] = status;
                }
                return all;
            }
        }

        public ulong Version { get { return current.Version; } }
    }
}
