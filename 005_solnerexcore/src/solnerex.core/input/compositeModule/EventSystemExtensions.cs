using UnityEngine;
using UnityEngine.EventSystems;

namespace solnerex.core.input.compositeModule
{
    /// Selection that honours the input locks: nothing is selected while the event system's input module is locked.
    public static class EventSystemExtensions
    {
        public static bool SelectIfAllowed(this EventSystem eventSystem, GameObject toSelect)
        {
            var module = eventSystem.currentInputModule as CompositeInputModule;
            if (module != null && module.IsInputProcessingLocked)
            {
                return false;
            }
            eventSystem.SetSelectedGameObject(toSelect);
            return true;
        }

        public static bool SelectIfAllowed(this EventSystem eventSystem, Component toSelect)
        {
            return eventSystem.SelectIfAllowed(toSelect != null ? toSelect.gameObject : null);
        }
    }
}
