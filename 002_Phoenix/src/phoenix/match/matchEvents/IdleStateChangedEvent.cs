/*
 * Raises OnQueueStateChange when the match switches into or out of a waiting-for-input state,
 * passing the hash of ParameterName and the new flag. Update recomputes the flag each frame from
 * the MatchCommandQueue and Selection found in Start. It invokes the event only when the flag
 * differs from cachedActive.
 */
using solnerex.core;
using solnerex.core.match.selection;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.match.matchEvents
{
    class IdleStateChangedEvent : MonoBehaviour
    {
        [SerializeField] private string ParameterName = string.Empty;

        private int _parameterHash;

        private bool cachedActive;

        private MatchCommandQueue commandQueue;

        public QueueActiveEvent OnQueueStateChange;

        private Selection selection;

        private void Start()
        {
            Finder.FindOrThrow(out commandQueue);
            Finder.FindOrThrow(out this.selection);
            cachedActive = commandQueue.Active;
            _parameterHash = Animator.StringToHash(ParameterName);
        }

        private void Update()
        {
            IEntityListSelection entityListSelection = this.selection.CurrentChoice as IEntityListSelection;

            // True only when no command is running or queued, an offer exists, the offer is the
            // current choice, and any entity-list choice has no earlier picks.
            bool newActive = !commandQueue.Active
                && this.selection.CurrentOffer != null
                && (entityListSelection == null || !entityListSelection.PreviousSelections.Any())
                && this.selection.CurrentOffer == this.selection.CurrentChoice;
            
            if (cachedActive != newActive)
            {
                cachedActive = newActive;
                OnQueueStateChange.Invoke(_parameterHash, cachedActive);
            }
        }

        [Serializable]
        public class QueueActiveEvent : UnityEvent<int, bool>{ }
    }
}
