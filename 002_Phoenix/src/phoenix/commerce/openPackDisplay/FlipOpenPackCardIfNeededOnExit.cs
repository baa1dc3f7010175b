/*
 * Holds a scene change until the open-packs controller has revealed any pending card, passing
 * waitToReadTime so the flipped card stays on screen briefly before the scene switches.
 */
using System.Collections;
using phoenix.scenes;
using UnityEngine;

namespace phoenix.commerce.openPackDisplay
{
    public class FlipOpenPackCardIfNeededOnExit : SceneChangeHandler
    {
        [SerializeField]
        private OpenPacksController packController;
        [SerializeField]
        [Tooltip("How long to give the player to read the flipped card before changing the scene")]
        private float waitToReadTime = .3f;

        protected override IEnumerator handle(SceneChangeRequest request)
        {
            yield return packController.RevealCardIfNeeded(waitToReadTime);
        }
    }
}
