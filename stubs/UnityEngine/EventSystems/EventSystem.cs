// Stand-in for UnityEngine.EventSystems.EventSystem: the current selection, told to ISelectHandler/IDeselectHandler.
// No pointer device: raycasts find nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;

        public static EventSystem current { get { return systems.Count > 0 ? systems[systems.Count - 1] : null; } }

        public GameObject currentSelectedGameObject { get { return selected ? selected : null; } }
        public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }

        protected virtual void OnEnable() { systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selected == currentSelectedGameObject) return;
            var previous = currentSelectedGameObject;
            this.selected = selected;
            // Handlers on disabled behaviours are told too, unlike the engine, which sends these
            // events only to active and enabled components.
            if (previous != null) foreach (var h in previous.GetComponents<IDeselectHandler>()) h.OnDeselect(pointer);
            if (selected != null) foreach (var h in selected.GetComponents<ISelectHandler>()) h.OnSelect(pointer);
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }

        public bool IsPointerOverGameObject() { return false; }
    }

    public abstract class BaseInputModule : UIBehaviour {}
}
