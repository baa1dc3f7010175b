/*
 * On Start, destroys its own GameObject unless the current scene matches one of the listed scene
 * names; an empty list always destroys it.
 */
using UnityEngine;

namespace phoenix.scenes
{
    public class EnsureScene : MonoBehaviour
    {
        #region Protected Methods

        private void Start()
        {
            foreach(string scene in ActiveInScenes)
            {
                // Returning on the first match keeps the object alive.
                if(PhxScenesUtil.GetCurrentPhxScene() == PhxScenesUtil.GetPhxSceneBySceneName(scene))
                    return;
            }

            Destroy(gameObject);
        }

        [SerializeField] private string[] ActiveInScenes;

        #endregion
    }
}
