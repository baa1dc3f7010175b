/*
 * Re-checks the password fields every frame, enabling submit and hiding the error text only when
 * the input is valid.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.localization;
using UnityEngine;
using solnerex.core.session;
using UnityEngine.UI;
using phoenix.util;

namespace phoenix.profile.changepassword
{
    class ChangePasswordDialog : MonoBehaviour
    {
        [SerializeField]
        private InputField input;

        [SerializeField]
        private InputField inputConfirm;

        [SerializeField]
        private Text errorText;

        [SerializeField]
        private Button submitButton;

        [SerializeField]
        private int minPasswordSize = 3;

        private void Update()
        {
            // Both fields must be non-empty, the first must be at least minPasswordSize long, the
            // fields must match, and PasswordUtil must accept the text. For example, "ab" entered
            // twice fails when the minimum is 3.
            bool isValid = !string.IsNullOrEmpty(input.text) && !string.IsNullOrEmpty(inputConfirm.text) &&
                    input.text.Length >= minPasswordSize && input.text == inputConfirm.text && PasswordUtil.ValidatePassword(input.text);

            // SetActive is called only when the error's visibility must change.
            if(errorText.gameObject.activeSelf == isValid)
                errorText.gameObject.SetActive(!isValid);

            submitButton.interactable = isValid;
        }
    }
}
