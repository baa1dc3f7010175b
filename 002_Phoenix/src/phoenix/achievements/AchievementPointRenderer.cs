/*
 * Writes the bound AchievementPointsData point value into the required Text on each model change,
 * with group separators and no decimals; in en-US, for example, 1500 shows as "1,500".
 */
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.ids;
using phoenix.attributes;

using phoenix.achievements.data;

namespace phoenix.achievements {
	[RequireComponent(typeof(Text))]
	class AchievementPointRenderer : Subscriber<AchievementPointsData> {

		protected override void modelChanged() {
			base.modelChanged();

			GetComponent<Text>().text = model.Points.ToString("N0");
		}
	}
}
