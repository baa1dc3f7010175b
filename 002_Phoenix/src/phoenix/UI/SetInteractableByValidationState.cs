/*
 * Makes the required Selectable interactable exactly while the subscribed ValidationState reports
 * Validated, refreshing on each dirty update.
 */
using UnityEngine.UI;
using UnityEngine;
using phoenix.data.basic;

namespace phoenix.UI
{
	[RequireComponent(typeof(Selectable))]
	public sealed class SetInteractableByValidationState : VersionedSubscriber<ValidationState>
	{
		public Selectable Selectable
		{
			get
			{
				return GetComponent<Selectable>();
			}
		}
		protected override void dirtyUpdate ()
		{
			Selectable.interactable = model.Validated;
		}
	}
}
