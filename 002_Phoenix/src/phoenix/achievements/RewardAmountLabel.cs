/*
 * Shows the first reward's amount from the bound RewardData as a whole number with group
 * separators, in the current localization culture.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using phoenix.achievements.data;

namespace phoenix.achievements {
	class RewardAmountLabel : Subscriber<RewardData> {

		protected override void modelChanged() {
			base.modelChanged();
			GetComponent<Text>().text = model.Rewards[0].RewardAmount.ToString("N0", TextLocalization.CurrentCultureInfo);
		}
	}
}
