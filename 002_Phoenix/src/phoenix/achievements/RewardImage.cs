/*
 * On each model change, activates the one sprite object whose name equals the model's reward type
 * and deactivates all the others. If no sprite matches, it logs a warning and leaves every sprite
 * as it was.
 */
using solnerex.core;
using UnityEngine;
using System.Linq;
using phoenix.achievements.data;

namespace phoenix.achievements {
	class RewardImage : Subscriber<RewardData> {

		[SerializeField]
		private string renderedReward;

		[SerializeField]
		private GameObject[] sprites = null;

		protected override void modelChanged() {
			base.modelChanged();
			GameObject go = sprites.SingleOrDefault(s => s.name == model.RewardType);
			if (go == null) {
			    Debug.LogWarning(string.Format("No sprite found for reward type {0} on object {1}", model == null ? "null" : model.RewardType, name));
			    return;
			}

			renderedReward = go.name;

			foreach (var sprite in sprites) {
			    sprite.SetActive(sprite.name == renderedReward);
			}
		}
	}
}
