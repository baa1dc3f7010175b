/*
 * Base quest provider: subclasses supply achievement statuses, and Get turns each one into a
 * DataComposition through QuestDataFactory, keyed by the same id. A new dictionary is built on
 * every call.
 */
using System.Collections.Generic;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.dailyQuests.questProviders
{
	internal abstract class DefaultQuestProvider : MonoBehaviour, IQuestProvider
	{
		protected abstract IDictionary<AchievementID, AchievementStatus> getStatuses();

		public IDictionary<AchievementID, DataComposition> Get()
		{
			Dictionary<AchievementID, DataComposition> dic = new Dictionary<AchievementID, DataComposition>();
			foreach (KeyValuePair<AchievementID, AchievementStatus> pair in getStatuses())
			{
				// Keys come from the source dictionary, so Add never meets a duplicate.
				dic.Add(pair.Key, QuestDataFactory.CreateData(pair.Key, pair.Value, true));
			}
			return dic;
		}
	}
}
