/*
 * Fires the named Animator trigger each time this object's transform receives a ClickedEvent.
 */
using solnerex.core;
using solnerex.core.input.click;
using UnityEngine;
using solnerex.core.events;

namespace phoenix.match.animation
{
    [RequireComponent(typeof(Animator))]
    class TriggerOnClick : MonoBehaviour
    {
        Animator animator;
        public string TriggerName = string.Empty;

        void Awake()
        {
            transform.AddListener<ClickedEvent>(Trigger);
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Removes the listener added in Awake, so later clicks no longer call Trigger on a
        /// destroyed component.
        /// </summary>
        void OnDestroy()
        {
            transform.RemoveListener<ClickedEvent>(Trigger);
        }

        public void Trigger()
        {
            animator.SetTrigger(TriggerName);
        }
    }
}
