using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI
{
    /// Makes the selectable usable only while the input field holds enough text that no subclass's check refuses.
    [RequireComponent(typeof(Selectable))]
    public class SetSelectableFromInputFieldLength : MonoBehaviour
    {
        [SerializeField]
        public InputField inputField;

        [SerializeField]
        public int minimumLength = 1;

        private void Start()
        {
            inputField.onValueChanged.AddListener(refresh);
            // Applies the rule once at start, because onValueChanged only fires on later edits.
            refresh(inputField.text);
        }

        private void OnDestroy()
        {
            if (inputField != null) inputField.onValueChanged.RemoveListener(refresh);
        }

        private void refresh(string inputText)
        {
            // Null counts as empty, and surrounding whitespace is not counted, so "  a " has
            // length 1.
            var text = (inputText ?? string.Empty).Trim();
            GetComponent<Selectable>().interactable = text.Length >= minimumLength && !childInputComparisons(text);
        }

        /// True when the text must not be sent although it is long enough.
        protected virtual bool childInputComparisons(string inputText)
        {
            return false;
        }
    }
}
