/*
 * Makes the selectable interactable only for rounds that are Complete or Lost, rechecked on every
 * dirty update.
 */
using phoenix.enums;
using UnityEngine.UI;

namespace phoenix.data.events.renderer {
internal sealed class DisableWhenUnavailable : VersionedSubscriber<RoundData> {
	protected override void dirtyUpdate()
	{
		GetComponent<Selectable>().interactable = model.RoundState == OpponentStatus.Complete ||
													model.RoundState == OpponentStatus.Lost;
	}
}
}
