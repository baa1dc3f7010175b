/*
 * Keeps the selectable non-interactable from start and, on each dirty update, makes it
 * interactable only when the round is a loss.
 */
namespace phoenix.data.events
{
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Selectable))]
public sealed class SetInteractableWithLoss : VersionedSubscriber<RoundData>
{
	protected override void start()
	{
		base.start();
		GetComponent<Selectable>().interactable = false;
	}

	protected override void dirtyUpdate()
	{
		GetComponent<Selectable>().interactable = model.IsLoss;
	}
}
}
