/*
 * For an Incomplete round, makes the selectable interactable and fires the Unavailable animator
 * trigger; other states leave both untouched.
 */
namespace phoenix.data.events.renderer
{
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Selectable))]
[RequireComponent(typeof(Animator))]
public sealed class SetInteractableFromCurrentEvent : VersionedSubscriber<RoundData>
{
	protected override void dirtyUpdate()
	{
		if(model.RoundState == OpponentStatus.Incomplete)
		{
			GetComponent<Selectable>().interactable = true;
			GetComponent<Animator>().SetTrigger("Unavailable");
		}
	}
}
}
