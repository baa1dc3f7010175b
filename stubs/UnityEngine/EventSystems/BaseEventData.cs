// Stand-in for UnityEngine.EventSystems.BaseEventData: an event sent by an EventSystem.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }

        public EventSystem currentEventSystem { get; }
        public GameObject selectedObject
        {
            // No event system: null and ignored sets here; Unity throws.
            get { return currentEventSystem != null ? currentEventSystem.currentSelectedGameObject : null; }
            set { currentEventSystem?.SetSelectedGameObject(value, this); }
        }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }
}
