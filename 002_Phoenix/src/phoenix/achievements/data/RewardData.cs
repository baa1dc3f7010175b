using solnerex.core.data.composition;
using solnerex.core.attributes;
using solnerex.core.products;

namespace phoenix.achievements.data {
	/// The rewards an achievement gives, from its Rewards attribute; the type shown is the first reward's.
	class RewardData : DataComponent {

		private readonly IAttribute<RewardDefinition[]> attribute;

		public RewardData(IAttribute<RewardDefinition[]> attribute) {
			this.attribute = attribute;
		}

		public RewardDefinition[] Rewards {
			get {
				// A missing attribute or a missing value reads as an empty array, never as null.
				return attribute == null || attribute.Value == null ? new RewardDefinition[0] : attribute.Value;
			}
		}

		public string RewardType {
			get {
				// Empty string when there are no rewards.
				return Rewards.Length == 0 ? string.Empty : Rewards[0].RewardType;
			}
		}

		public override string ToString() {
			return string.Format("{0}:{1}", base.ToString(), RewardType);
		}

		public override DataComponent Clone() {
			// The clone shares the same attribute, so both read its current value.
			return new RewardData(attribute);
		}
	}
}
