/*
 * On Start, wraps the inspector URL in UrlData inside a new composition and assigns that
 * composition to the required SubscriptionProvider.
 */
using solnerex.core.data.composition;
using phoenix.data.basic;
using UnityEngine;

namespace phoenix.data.UI
{
	[RequireComponent(typeof(SubscriptionProvider))]
	public class SetUpUrlData : MonoBehaviour
	{
		[SerializeField, Tooltip("The URL to store in the attached subscription provider.")]
		string url = string.Empty;

		void Start()
		{
			SubscriptionProvider provider = GetComponent<SubscriptionProvider>();
			DataComposition comp = new DataComposition();
			comp.Add(new UrlData(url));
			provider.Data = comp;
		}
	}
}
