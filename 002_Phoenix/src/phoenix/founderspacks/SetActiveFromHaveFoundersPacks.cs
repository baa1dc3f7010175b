/*
 * On Start, shows the first set of objects and hides the second when founder's packs exist, and
 * does the reverse when none exist. The check runs once and is not refreshed.
 */
using UnityEngine;
using solnerex.core;

namespace phoenix.founderspacks
{
	public class SetActiveFromHaveFoundersPacks : MonoBehaviour 
	{
		[Tooltip("Items that should be active when we have founders packs")]
		[SerializeField]
		private GameObject[] itemsToSet;
		[Tooltip("Items that should be inactive when we have founders packs")]
		[SerializeField]
		private GameObject[] nonActiveItemsToSet;

		private void Start()
		{
			var haveFoundersPacks = FoundersPackUtil.HaveFoundersPacks();
			foreach (var item in itemsToSet)
			{
				item.SetActive(haveFoundersPacks);
			}
			foreach (var item in nonActiveItemsToSet)
			{
				item.SetActive(!haveFoundersPacks);
			}
		}
		
	}
}
