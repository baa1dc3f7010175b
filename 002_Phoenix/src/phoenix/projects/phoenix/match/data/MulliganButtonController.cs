/*
 * Picks which mulligan buttons appear at match start: a coroutine waits for the animation match
 * data to initialize, then shows the redraw buttons unless keeping is forced.
 */
using UnityEngine;
using System.Collections;
using solnerex.core;
using phoenix.match.animation;

namespace phoenix.projects.phoenix.match.data
{
    class MulliganButtonController : MonoBehaviour
    {
        public GameObject ForcedDrawButtons = null;
        public GameObject RedrawButtons = null;

        IEnumerator Start()
        {
			AnimationMatchData animationMatchData = Finder.FindOrThrow<AnimationMatchData>();
			MulliganControl mulliganControl = MulliganControl.Find();

			// Polls once per frame until initialization finishes.
			while (!animationMatchData.Initialized)
			{
				yield return null;
			}

			this.RedrawButtons.SetActive( !mulliganControl.ForceKeep );
			this.ForcedDrawButtons.SetActive( false );
			yield return null;
        }
    }
}
