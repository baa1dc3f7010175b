// Stand-in for UnityEngine.UI.Selectable: a control that can be made non-interactable (also by a parent CanvasGroup)
// and selected through the EventSystem.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition
        {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 3
        }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] Navigation m_Navigation = Navigation.defaultNavigation;

        /// <summary>
        /// Unity also clears the EventSystem selection when a selected control is made
        /// non-interactable; this stub only stores the flag.
        /// </summary>
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
        public Animator animator { get { return GetComponent<Animator>(); } }

        protected bool hasSelection { get; private set; }
        protected bool isPointerInside { get; private set; }
        protected bool isPointerDown { get; private set; }

        /// Interactable, and no parent CanvasGroup forbids it.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable) return false;
                    if (group.enabled && group.ignoreParentGroups) return true;
                }
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// Unity also applies the transition (tint, sprite swap or animation) to the target graphic
        /// on these state changes; this stub only records the state.
        /// </summary>
        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; }
        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; }
        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && navigation.mode != Navigation.Mode.None) Select();
            isPointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData) { isPointerDown = false; }
    }
}
