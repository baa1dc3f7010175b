/*
 * Makes the sibling Button interactable only while the linked InputField holds at least
 * minimumLengthForInteractable characters and its placeholder is not enabled. The check runs only
 * when the text length changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI
{
    [RequireComponent(typeof(Button))]
    public class SetButtonInteractableFromInputField : MonoBehaviour
    {
        [SerializeField]
        InputField inputField;

        int cachedInputFieldLength;

        [SerializeField]
        private int minimumLengthForInteractable = 2;

        void Update()
        {
            // The cached length starts at 0, so an empty field never triggers the first check and
            // the button keeps its authored state until text appears.
            if (cachedInputFieldLength != inputField.text.Length)
            {
                cachedInputFieldLength = inputField.text.Length;
                updateButtonStatus();
            }
        }

        private void updateButtonStatus()
        {
            GetComponent<Button>().interactable = (inputField.text.Length >= minimumLengthForInteractable) && !inputField.placeholder.enabled;
        }
    }
}
