/*
 * Detaches target objects to the scene root when asked. After Awake, Targets always holds the list
 * to use: a lone Target becomes a one-element array, and neither field set gives an empty array.
 * DetachIndex activates a target and clears its parent. OnDestroy can also destroy Target.
 */
using UnityEngine;

namespace phoenix.animation
{
    public class DetachTarget : MonoBehaviour
    {
        public GameObject Target;
        public GameObject[] Targets;
        public bool DestroyWithSelf;

        void Awake()
        {
            if (Targets == null || Targets.Length == 0)
            {
                if (Target != null)
                {
                    Targets = new GameObject[] { Target };
                }
                else
                {
                    Targets = new GameObject[0];
                    if (Application.isEditor)
                    {
                        Debug.LogWarningFormat(gameObject, "DetachTarget - GameObject {0} has neither Target or Targets defined", gameObject.name);
                    }
                }
            }
            else if (Target != null && Application.isEditor)
            {
                // In the editor, warns when both fields are set, unless Targets is just the same
                // single Target.
                if (Targets.Length != 1 || Targets[0] != Target)
                {
                    Debug.LogWarning("DetachTarget must use Target or Targets, not both.,", gameObject);
                }
            }
        }

        public void Detach()
        {
            DetachIndex(0);
        }

        public void DetachIndex(int targetIndex)
        {
            // An index past the end only logs a warning, and null entries are skipped without a
            // message.
            if (Targets.Length <= targetIndex)
            {
                Debug.LogWarningFormat(gameObject, "No detach target defined for {0} at index {1}", name, targetIndex);
            }
            else if (Targets[targetIndex] != null)
            {
                // Activated before unparenting, so a target that was inactive is shown once
                // detached.
                Targets[targetIndex].gameObject.SetActive(true);
                Targets[targetIndex].transform.SetParent(null);
            }
        }

        void OnDestroy()
        {
            // Only the single Target field is destroyed; objects set only in Targets are left
            // alone.
            if (DestroyWithSelf && Target != null)
            {
                Destroy(Target);
            }
        }
    }
}
