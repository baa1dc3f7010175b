/*
 * Sets objects active or inactive depending on whether the current scene is one of the listed
 * scene names, on Start and after each scene load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace phoenix.data.UI
{
	public class SetActiveByScene : MonoBehaviour {

		public enum Mode { Activate, Deactivate }

		[SerializeField]
		Mode mode;

		[SerializeField]
		string[] sceneNames = new string[0];
				
		[SerializeField]
		GameObject[] objects = new GameObject[0];

		private void OnEnable() {
			SceneManager.sceneLoaded += onSceneLoaded;
		}

		private void OnDisable() {
			SceneManager.sceneLoaded -= onSceneLoaded;
		}

		void Start ()
		{
			setObjectsActiveState();
		}

		private void onSceneLoaded(Scene scene, LoadSceneMode loadSceneMode) {
			setObjectsActiveState();
		}

		private void setObjectsActiveState() {
			foreach(var go in objects) {
				if (go == null) {
					Debug.LogErrorFormat("Serialized object is missing from {0} on {1}", this.GetType().Name, gameObject.name);
					continue;
				}

				var currentScene = PhxScenesUtil.GetCurrentPhxScene();

				// Equality binds tighter than XOR, so this reads as match XOR Deactivate. A listed
				// scene in Activate mode gives true, a listed scene in Deactivate mode gives
				// false, and an unlisted scene gives the opposite.
				var activeOrInactiveBasedOnMode = sceneNames.Any(sceneName => PhxScenesUtil.GetPhxSceneBySceneName(sceneName) == currentScene) ^ mode == Mode.Deactivate;

				if (go.activeSelf != activeOrInactiveBasedOnMode) {
					go.SetActive(activeOrInactiveBasedOnMode);
				}
			}
		}
	}
}
