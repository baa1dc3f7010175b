using System.Collections;
using System.Linq;
using solnerex.core.commands;
using phoenix.animation.commands;
using UnityEngine;

namespace phoenix.cinematics
{
	public class CinematicProvider : MonoBehaviour
	{
		private const string PrefabFolder = "Cinematics/";
		private const string CinematicAnimationContext = "CinematicContext";

		private GameObject activeCinematicInstance;
		private Coroutine activeCinematicCoroutine;

		public bool IsPlayingCinematic { get; private set; }

		public void PlayCinematic(string cinematicName)
		{
			// Only one cinematic may be active; a second request logs an error and replaces the
			// first rather than being refused.
			if (activeCinematicInstance != null)
			{
				Debug.LogError("Trying to start a cinematic when we already have one active.");
				StopCinematic();
			}

			// Path.Combine gives "Cinematics/<name>", and LoadAll returns every GameObject under
			// that Resources path, so several matches are possible.
			var cinematicPrefabs = Resources.LoadAll<GameObject>(System.IO.Path.Combine(PrefabFolder, cinematicName));
			if(cinematicPrefabs.Length == 0)
			{
				Debug.LogWarningFormat("Couldn't find a cinematic named {0}.", cinematicName);
				return;
			}
			// When several match, only the first is used.
			if(cinematicPrefabs.Length > 1)
			{
				Debug.LogWarningFormat("Found more than one cinematic named {0}.", cinematicName);
			}

			activeCinematicInstance = GameObject.Instantiate(cinematicPrefabs.First());
			// Passing false keeps the prefab's local transform instead of preserving its world
			// position.
			activeCinematicInstance.transform.SetParent(transform, false);
			activeCinematicCoroutine = StartCoroutine(playCinematicAnimation());
		}

		public void StopCinematic()
		{
			if (activeCinematicInstance != null)
			{
				GameObject.Destroy(activeCinematicInstance.gameObject);
				if (activeCinematicCoroutine != null)
				{
					StopCoroutine(activeCinematicCoroutine);
				}
			}

			// Cleared here because a stopped coroutine never reaches its own reset.
			IsPlayingCinematic = false;
		}

		private IEnumerator playCinematicAnimation()
		{
			// StartCoroutine runs this up to the first yield at once, so the flag is already true
			// when PlayCinematic returns.
			IsPlayingCinematic = true;

			//Play cinematic - this will block until the cinematic finishes playing.
			//Cinematics sometimes need to control themselves, so they may override timeout value to be as high as needed.
			//Also, cinematics are a "context" by themselves, to avoid mixing "click1, then click2, then start cinematic".
			//A cinematic animation may want to stop the click1->click2 logic.
			//Another context would be "take a picture", to handle scenarios like "start cinematic -> start asking for the camera (context) -> cinematic ends".
			yield return new PlayContextualBlockingAnimations(CinematicAnimationContext, float.PositiveInfinity);

			IsPlayingCinematic = false;
			activeCinematicCoroutine = null;
		}
	}
}
