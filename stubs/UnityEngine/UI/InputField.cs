// Stand-in for UnityEngine.UI.InputField: holds its text (within characterLimit, each typed character passing
// onValidateInput); a change calls onValueChanged, ending the edit calls onEndEdit.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, ISubmitHandler
    {
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> {}

        [Serializable]
        public class SubmitEvent : UnityEvent<string> {}

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] protected string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        int caret;

        public OnValidateInput onValidateInput;

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; show(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; show(); } }
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; show(); } }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = value; text = m_Text; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public bool isFocused { get; private set; }
        public bool wasCanceled { get; private set; }
        public int caretPosition { get { return caret; } set { caret = Mathf.Clamp(value, 0, m_Text.Length); } }

        public string text
        {
            get { return m_Text; }
            set
            {
                // Unlike Unity, which strips newlines from a single-line field and passes each
                // character through onValidateInput or the content type's rules, this setter only
                // cuts the text to characterLimit.
                value = value ?? "";
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
                if (value == m_Text) return;
                m_Text = value;
                caret = Mathf.Min(caret, m_Text.Length);
                show();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// Types the characters at the end, as a keyboard would.
        public void Type(string characters)
        {
            foreach (var c in characters)
            {
                if (m_CharacterLimit > 0 && m_Text.Length >= m_CharacterLimit) break;
                var added = onValidateInput != null ? onValidateInput(m_Text, m_Text.Length, c) : c;
                if (added == '\0') continue;
                text = m_Text + added;
                caret = m_Text.Length;
            }
        }

        void show()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
        }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            // Unity defers focusing to its next update; this stub sets isFocused at once.
            isFocused = true;
            wasCanceled = false;
        }

        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            // Unity only schedules activation on submit when the field is not focused; this stub
            // also ends the edit when focused, calling onEndEdit.
            if (isFocused) DeactivateInputField();
            else ActivateInputField();
        }
    }
}
