/*
 * Binds the Toggle to PremiumFilterData.ShowPremium in both directions. User clicks write to the
 * model, and dirtyUpdate copies the model's value back into the toggle.
 */
using phoenix.DeckEditor.composition.filters;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.composition.renderer
{
	[RequireComponent(typeof(Toggle))]
	internal sealed class PremiumToggle : VersionedSubscriber<PremiumFilterData>
	{
		private Toggle toggle;
		
		protected override void start()
		{
			// base.start() runs before the listener is added, so the subscriber setup happens
			// first.
			base.start();
			toggle = GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(toggleChanged);
		}

		void toggleChanged(bool isOn)
		{
			model.ShowPremium = isOn;
		}

		protected override void dirtyUpdate()
		{
			toggle.isOn = Model.ShowPremium;
		}
	}
}
