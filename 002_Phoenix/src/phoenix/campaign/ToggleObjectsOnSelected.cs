/*
 * Activates every object in the enable list, then deactivates every object in the disable list, so
 * an object in both lists ends up inactive.
 */
using UnityEngine;

namespace phoenix.campaign
{
	public class ToggleObjectsOnSelected : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] objectsToEnable;
		[SerializeField]
		private GameObject[] objectsToDisable;

		public void SetObjectActiveStates()
		{
			foreach (var enable in objectsToEnable)
			{
				enable.SetActive(true);
			}

			foreach (var disable in objectsToDisable)
			{
				disable.SetActive(false);
			}
		}
	}
}
