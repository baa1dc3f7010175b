/*
 * Shows the listed objects only while the round state is Complete and hides them otherwise,
 * re-evaluated on every dirty update.
 */
namespace phoenix.data.events
{
using phoenix.enums;
using UnityEngine;

public sealed class SetActiveFromWin : VersionedSubscriber<RoundData>
{
	[SerializeField] private GameObject[] objectsToSetActiveStatus = null;

	protected override void dirtyUpdate()
	{
		foreach (GameObject obj in objectsToSetActiveStatus)
		{
			obj.SetActive(model.RoundState == OpponentStatus.Complete);
		}
	}
}
}
