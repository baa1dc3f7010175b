/*
 * On a dirty update while Bulwarked, fires the sibling EventTrigger's submit handlers, passing the
 * scene's EventSystem as the event source.
 */
using UnityEngine.EventSystems;
using solnerex.core.switchboard;
using UnityEngine;

namespace phoenix.store
{
	[RequireComponent(typeof (EventTrigger))]
	internal class OnFeatureClosed : FeatureBehaviour
	{
		protected override void dirtyUpdate()
		{
			if (this.Bulwarked)
			{
				EventTrigger component = this.GetComponent<EventTrigger>();
				component.OnSubmit(new BaseEventData(Object.FindObjectOfType<EventSystem>()));
			}
		}
	}
}
