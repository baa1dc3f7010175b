// Stand-in for UnityEngine.UI.Toggle: an on/off control; a change of isOn calls onValueChanged, a group keeps one on.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> {}

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group?.unregister(this);
                m_Group = value;
                m_Group?.register(this);
                if (m_IsOn && m_Group != null && isActiveAndEnabled) m_Group.NotifyToggleOn(this);
            }
        }

        public bool isOn { get { return m_IsOn; } set { set(value, true); } }

        public void SetIsOnWithoutNotify(bool value) { set(value, false); }

        void set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            // When a group refuses to switch off its last toggle, Unity still calls onValueChanged
            // with true; this stub returns without a call.
            if (!value && m_Group != null && m_Group.isActiveAndEnabled && !m_Group.allowSwitchOff && m_Group.onlyOneOn(this)) return;
            m_IsOn = value;
            if (value && m_Group != null && isActiveAndEnabled) m_Group.NotifyToggleOn(this, notify);
            // Unity fades the graphic's alpha with CrossFadeAlpha rather than enabling or
            // disabling it.
            if (graphic != null) graphic.enabled = value;
            if (notify) onValueChanged.Invoke(value);
        }

        protected virtual void OnEnable()
        {
            m_Group?.register(this);
            if (m_IsOn && m_Group != null) m_Group.NotifyToggleOn(this, false);
        }

        protected virtual void OnDisable() { m_Group?.unregister(this); }

        void press()
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) press();
        }

        public virtual void OnSubmit(BaseEventData eventData) { press(); }
    }
}
