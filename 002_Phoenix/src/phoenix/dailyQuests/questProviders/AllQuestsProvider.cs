/*
 * Supplies every daily quest status known to PhoenixDailyQuests, looking it up on each call.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using UnityEngine;

namespace phoenix.dailyQuests.questProviders
{
	internal class AllQuestsProvider : DefaultQuestProvider
	{
		protected override IDictionary<AchievementID, AchievementStatus> getStatuses()
		{
			PhoenixDailyQuests quests = Finder.FindOrThrow<PhoenixDailyQuests>();
			return quests.All;
		}
	}
}
