using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using solnerex.core.rewards;
using solnerex.core.players;
using solnerex.core.data.presenter;
using phoenix.achievements.data;

namespace phoenix.achievements {
	class RewardAmountLabel : Subscriber<RewardData> {

		protected override void modelChanged() {
			base.modelChanged();
			GetComponent<Text>().text = model.Rewards[0].RewardAmount.ToString("N0", TextLocalization.CurrentCultureInfo);
		}
	}
}
