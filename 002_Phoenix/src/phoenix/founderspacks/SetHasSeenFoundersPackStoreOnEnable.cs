/*
 * Sets the HasSeenFoundersPackStore preference to true every time this object is enabled.
 */
using phoenix.preferences;
using solnerex.core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace phoenix.founderspacks
{
    public class SetHasSeenFoundersPackStoreOnEnable : MonoBehaviour
    {
        void OnEnable()
        {
            Prefs.Instance.HasSeenFoundersPackStore.Set(true);
        }
    }
}
