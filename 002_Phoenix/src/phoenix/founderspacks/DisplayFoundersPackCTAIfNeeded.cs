/*
 * On Start, activates the listed objects only when the current scene matches sceneToShowIn and
 * founder's packs exist that the player has not seen in the store; otherwise it deactivates them.
 * An empty scene name matches any scene.
 */
using solnerex.core;
using phoenix.founderspacks;
using phoenix.preferences;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace phoenix.founderspacks
{
	public class DisplayFoundersPackCTAIfNeeded : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] itemsToSet;
		[SerializeField]
		private string sceneToShowIn = "Landing";

		private void Start()
		{
			var rightScene = false;
			if (string.IsNullOrEmpty(sceneToShowIn))
			{
				rightScene = true;
			}
			else
			{
				rightScene = PhxScenesUtil.GetPhxSceneBySceneName(sceneToShowIn) == PhxScenesUtil.GetCurrentPhxScene();
			}
			
			var haveFoundersPacks = rightScene && FoundersPackUtil.HavePacksAndHasNotSeenStore();

			foreach(var item in itemsToSet)
			{
				item.SetActive(haveFoundersPacks);
			}
		}
	}
}
