/*
 * Once at Start, sums the AchievementPointsData points of every achievement whose status is
 * completed. The total goes into the required Text in the localization culture's number format;
 * for example, completed achievements worth 10 and 25 show 35.
 */
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using phoenix.attributes;
using UnityEngine;
using UnityEngine.UI;

using phoenix.achievements.data;

namespace phoenix.achievements {
	[RequireComponent(typeof(Text))]
	class TotalAchievementPoints : MonoBehaviour {

		void Start() {
			AchievementStatuses statuses = Finder.FindOrThrow<AchievementStatuses>();
			Achievements achievements = Finder.FindOrThrow<Achievements>();

			int total = 0;

			foreach (var kvp in achievements.All) {
				var status = statuses.All[kvp.Key];
				if (status.IsCompleted()) {
					total += (int)kvp.Value.GetOne<AchievementPointsData>().Points;
				}
			}

			GetComponent<Text>().text = total.ToString("N0", TextLocalization.CurrentCultureInfo);
		}
	}
}
