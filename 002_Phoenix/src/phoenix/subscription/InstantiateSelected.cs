/*
 * Keeps one prefab instance bound to the current selection. It rebuilds the instance on every
 * change and leaves none when nothing is selected.
 */
using UnityEngine;
using solnerex.core.data;

namespace phoenix.subscription
{
	internal sealed class InstantiateSelected:VersionedSubscriber<SelectedData>
	{
		[SerializeField]
		private SubscriptionProvider prefab;

		private SubscriptionProvider instance;

		protected override void dirtyUpdate ()
		{
			// The old instance is destroyed first on every change, even if the same item is still
			// selected.
			if (instance != null)
			{
				Destroy (instance.gameObject);
				instance =null;
			}
			if (model.Selected != null)
			{
				instance = GameObjectUtil.InstantiateWithDataComposition (prefab, transform, model.Selected);
			}
		}
	}
}
