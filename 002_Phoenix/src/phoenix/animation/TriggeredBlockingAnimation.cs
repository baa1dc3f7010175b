/*
 * A BlockingAnimation started through an Animator bool parameter. Trigger marks the animation as
 * blocking and then sets the parameter to true. TriggerAndBlock also yields each frame until
 * Blocking turns false.
 */
using System.Collections;
using UnityEngine;

namespace phoenix.animation
{
    [RequireComponent(typeof(Animator))]
    public class TriggeredBlockingAnimation : BlockingAnimation
    {
        [SerializeField]
        string triggerName;
        [SerializeField]
        bool debugLogWhileBlocking;

        /// <summary>
        /// Filled in Start from triggerName and reused on every Trigger.
        /// </summary>
        int parameterHash;

        /// <summary>
        /// Looked up with GetComponent on each access rather than cached.
        /// </summary>
        public Animator Animator { get { return GetComponent<Animator>(); } }

        public string TriggerName { get { return triggerName;} }

        void Start()
        {
            parameterHash = Animator.StringToHash(triggerName);
        }

        public void Trigger()
        {
            BlockAnimation();
            Animator.SetBool(parameterHash, true);
        }

        public IEnumerator TriggerAndBlock()
        {
            Trigger();
            while (Blocking)
            {
                if (debugLogWhileBlocking)
                {
                    // Logs every blocked frame while the flag is set, which is useful for finding
                    // an animation that never unblocks.
                    Debug.Log(this + " is blocking... ", this);
                }
                yield return null;
            }
        }
    }
}
