/*
 * Turns a batch of achievement deltas into toast entries. Only deltas of type AchievementComplete
 * are kept. Each one is looked up in the achievement catalog, unlocked through SteamAchievements,
 * and its data composition is cloned into a list that is handed to the required
 * StaggeredInstantiator. A batch with no completions still logs a zero count and passes an empty
 * list.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.data.composition;
using core.util.instantiation;
using phoenix;
using phoenix.achievements.messages;
using phoenix.match.data;
using UnityEngine;
using System.Linq;

namespace phoenix.achievements {

	[RequireComponent(typeof(StaggeredInstantiator))]
	class AchievementToast : MonoBehaviour {
		internal void SetData(IEnumerable<AchievementDelta> deltas) {
			Achievements achievements = Finder.FindOrThrow<Achievements>();
			List<DataComposition> completedAchievementsCompositions = new List<DataComposition>();
			foreach(AchievementDelta achievement in deltas.Where(x=>x.DeltaType == AchievementDeltaType.AchievementComplete)) {
				AchievementComponent comp = achievements.All[achievement.achievementID];
				SteamAchievements.UnlockAchievement(comp);
				completedAchievementsCompositions.Add(comp.Composition.Clone());
			}
			Debug.Log(string.Format("{0} achievement(s) complete.", completedAchievementsCompositions.Count));

			GetComponent<StaggeredInstantiator>().SetData(completedAchievementsCompositions);
		}
	}
}
