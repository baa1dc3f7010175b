/*
 * Shows root in Buy mode when the card's recommendation is positive and in Sell mode when it is
 * negative. A recommendation of zero hides both modes.
 */
using solnerex.core;
using solnerex.core.collection;
using phoenix.commerce.commands;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.commerce.renderers
{
	sealed class CommerceMode : VersionedSubscriber<SingleCommerceData>
	{
		public enum Mode
		{
			Buy,
			Sell
		}

		[SerializeField]
		private GameObject root;

		[SerializeField]
		private Mode mode;

		protected override void dirtyUpdate ()
		{			
			bool setActive = false;
			int recommendation = model.Recommendation();

			setActive =
				mode == Mode.Buy ? recommendation > 0 :
				recommendation < 0;

			root.gameObject.SetActive(setActive);
		}
	}
}
