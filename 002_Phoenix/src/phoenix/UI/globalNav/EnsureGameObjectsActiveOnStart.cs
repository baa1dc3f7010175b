/*
 * At Start, activates each listed object whose own active flag is off; inactive parents are left
 * as they are.
 */
using UnityEngine;

namespace phoenix.UI.globalNav {
	public class EnsureGameObjectsActiveOnStart : MonoBehaviour {

		[SerializeField]
		GameObject[] objectsToCheck;

		[SerializeField]
		bool logErrors = true;

		void Start() {
			foreach (GameObject gameObject in objectsToCheck) {
				if(!gameObject.activeSelf) {
					gameObject.SetActive(true);
				}
			}
		}

	}
}
