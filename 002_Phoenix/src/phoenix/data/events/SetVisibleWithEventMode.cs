/*
 * Activates all listed objects when the current game mode appears in the configured mode list and
 * deactivates them otherwise; the loop stops at the first match.
 */
namespace phoenix.data.events
{
using phoenix.enums;
using UnityEngine;

public sealed class SetVisibleWithEventMode : VersionedSubscriber<GameModeData>
{
	[SerializeField] private GameObject[] GameObjectsToSetStatusFor = null;
	[SerializeField] private GameModes[] GameModesToSetStatusFor = null;

	protected override void dirtyUpdate()
	{
		var shouldShow = false;
		foreach (var mode in GameModesToSetStatusFor)
		{
			shouldShow = mode == Model.Mode;
			if (shouldShow)
			{
				break;
			}
		}
		foreach (var go in GameObjectsToSetStatusFor)
		{
			go.SetActive(shouldShow);
		}
	}
}
}
