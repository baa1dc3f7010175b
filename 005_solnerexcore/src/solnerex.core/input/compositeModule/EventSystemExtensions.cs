using UnityEngine;
using UnityEngine.EventSystems;

namespace solnerex.core.input.compositeModule
{
    /// Selection that honours the input locks (nothing is selected while the input module is locked); the module's type.
    public static class EventSystemExtensions
    {
        /// The type of the event system's current input module ("MouseOrTouch", "Gamepad"...), or null.
        public static string GetCurrentModuleType(this EventSystem eventSystem)
        {
            var module = eventSystem.currentInputModule as CompositeInputModule;
            return module != null ? module.TypeIdentifier : null;
        }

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
