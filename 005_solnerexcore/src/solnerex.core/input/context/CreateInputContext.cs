/*
 * While enabled, keeps one input context of the serialized selectables standing in the
 * InputContextManager on the current event system; if no manager is found there, nothing is pushed
 * or removed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace solnerex.core.input.context
{
    /// Puts an input context of its controls in force while it is enabled.
    public class CreateInputContext : MonoBehaviour
    {
        [SerializeField]
        Selectable[] selectables = new Selectable[0];

        [SerializeField]
        bool blocking;

        [SerializeField]
        int priority;

        InputContext context;

        void OnEnable()
        {
            var manager = EventSystem.current != null ? EventSystem.current.GetComponent<InputContextManager>() : null;
            if (manager != null)
            {
                // The first selectable, if there is one, becomes the default that the manager
                // selects; the context carries no actions.
                context = new InputContext(selectables, selectables.Take(1), Enumerable.Empty<solnerex.core.InputAction>(), blocking, priority);
                manager.PushContext(context);
            }
        }

        void OnDisable()
        {
            var manager = EventSystem.current != null ? EventSystem.current.GetComponent<InputContextManager>() : null;
            if (manager != null && context != null)
            {
                manager.RemoveContext(context);
            }
            // Cleared so that a later enable builds a fresh context instead of reusing this one.
            context = null;
        }
    }
}
