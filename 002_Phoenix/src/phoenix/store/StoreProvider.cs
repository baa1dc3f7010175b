/*
 * In Awake, gives the sibling subscription provider a new data composition that holds a name
 * component, which starts out empty.
 */
using UnityEngine;


namespace phoenix.store
{
	[RequireComponent(typeof (SubscriptionProvider))]
	internal class StoreProvider : MonoBehaviour
	{
		private void Awake ()
		{
			GetComponent<SubscriptionProvider> ().Data = new solnerex.core.data.composition.DataComposition (new solnerex.core.data.composition.BasicName (string.Empty));
		}
	}
}
