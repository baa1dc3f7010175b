/*
 * Hides the image at start; each dirty update shows it only for a Complete round or one flagged
 * ShowInPreWinState.
 */
namespace phoenix.data.events
{
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public sealed class SetEnabledWithWin : VersionedSubscriber<RoundData>
{
	private Image image = null;

	protected override void start()
	{
		image = GetComponent<Image>();
		image.enabled = false;
	}

	protected override void dirtyUpdate()
	{
		image.enabled = model.RoundState == OpponentStatus.Complete || model.ShowInPreWinState;
	}
}
}
