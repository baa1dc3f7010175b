/*
 * Marked ExecuteInEditMode, so Unity also runs its Awake in the editor outside play mode.
 */
using UnityEngine;

namespace phoenix_editor.ui
{
    [ExecuteInEditMode]
    public class DisableInEditor : MonoBehaviour
    {
        void Awake()
        {

        }
    }
}
