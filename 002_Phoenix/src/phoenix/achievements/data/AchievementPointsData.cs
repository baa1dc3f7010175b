/*
 * Exposes an achievement's point value from a nullable int attribute, reading it on every access;
 * an unset attribute counts as 0. Clone shares the same attribute reference rather than copying
 * the current value.
 */
using solnerex.core.data.composition;
using solnerex.core.attributes;
using UnityEngine;

namespace phoenix.achievements.data {
	class AchievementPointsData : DataComponent {

		private readonly IAttribute<int?> attribute;

		public AchievementPointsData(IAttribute<int?> attribute) {
			this.attribute = attribute;
		}

		public int Points {
			get {
				return attribute.Value.HasValue ? (int)(attribute.Value) : 0;
			}
		}

		public override string ToString() {
			return string.Format("{0}:{1}", base.ToString(), Points);
		}

		public override DataComponent Clone() {
			return new AchievementPointsData(attribute);
		}
	}
}
