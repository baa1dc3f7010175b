using System.Collections.Generic;
using System.Linq;
using solnerex.core.input.compositeModule;
using solnerex.core.input.compositeModule.inputLocks;
using UnityEngine;
using UnityEngine.EventSystems;

namespace solnerex.core.input.context
{
    /// Sits on the event system and keeps the input contexts standing; the one in force selects its first control, and
    /// a blocking one locks the input modules.
    public class InputContextManager : MonoBehaviour, ILockInputProcessing
    {
        readonly List<InputContext> contexts = new List<InputContext>();

        /// The context in force, or null.
        public InputContext Current
        {
            get { return contexts.OrderBy(c => c.Priority).LastOrDefault(); }
        }

        public bool IsInputLocked { get { return Current != null && Current.Blocking; } }

        void Start()
        {
            foreach (var module in GetComponents<CompositeInputModule>())
            {
                module.RegisterInputProcessingLock(this);
            }
        }

        public void AddContext(InputContext context)
        {
            contexts.Add(context);
            enter();
        }

        /// Puts the context in force above the others of its priority.
        public void PushContext(InputContext context)
        {
            contexts.Remove(context);
            AddContext(context);
        }

        public void RemoveContext(InputContext context)
        {
            if (contexts.Remove(context))
            {
                enter();
            }
        }

        void enter()
        {
            var current = Current;
            var eventSystem = GetComponent<EventSystem>();
            if (current != null && current.DefaultSelectables.Count > 0 && eventSystem != null)
            {
                eventSystem.SetSelectedGameObject(current.DefaultSelectables[0].gameObject);
            }
        }
    }
}
