using UnityEngine;
using UnityEngine.UI;
using solnerex.core.archetypes;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.switchboard;
using phoenix.UI;

namespace phoenix.commerce.external
{
	/// <summary>
	/// Component for disabling interaction with UI components
	/// if feature "ForcedRMT" is active.
	/// </summary>
	[RequireComponent(typeof(Selectable))]
	public class DisableFeatureButtonWithForcedRMT : FeatureBehaviour
	{
		/// <summary>
		/// A Selectable component that will be disabled.
		/// </summary>
		private Selectable button;

		protected override void start()
		{
			base.start();
			// dirtyUpdate dereferences button, so it depends on start having run first.
			this.button = GetComponent<Selectable>();
		}

		/// <summary>
		/// Our actual filtering
		/// </summary>
		protected override void dirtyUpdate()
		{
			// Interactable only while Bulwarked is false; recomputed on every dirty update.
			button.interactable = !Bulwarked;
		}
	}
}
