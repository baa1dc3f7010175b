/*
 * At Start, copies the current match's sidedeck data into the sibling SubscriptionProvider,
 * throwing when that data is missing.
 */
using UnityEngine;
using phoenix.data;

namespace phoenix.match.sidedeck
{
	[RequireComponent(typeof(SubscriptionProvider))]
	internal class SidedeckDataProvider: MonoBehaviour
	{
		private void Start()
		{
			SubscriptionProvider provider = GetComponent<SubscriptionProvider>();
			CurrentMatch match = CurrentMatch.Find();
			if(match.SidedeckData == null)
				throw new System.NullReferenceException("Need sidedeck data.");
			provider.Data = match.SidedeckData;
		}

	}
}
