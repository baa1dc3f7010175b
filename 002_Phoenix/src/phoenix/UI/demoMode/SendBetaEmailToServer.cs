/*
 * Submits the email typed into the sibling input field and drives a panel animator through the
 * outcome. An address failing the local check fires an invalid-email trigger at once. Otherwise
 * the store command runs with the animator's "submittedToServer" bool held true while it waits,
 * then fires a success or failure trigger from the command's result.
 */
using phoenix.demoMode;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.commands;

namespace phoenix.UI.demoMode {

    [RequireComponent(typeof(InputField))]
    public class SendBetaEmailToServer : MonoBehaviour {

        [SerializeField]
        private Animator panelAnimator;
        
        public InputField InputField {
            get {
                return GetComponent<InputField>();
            }
        }
        public string CurrentInputEmailAddress {
            get { return InputField.text; }
        }

        public void SendCurrentEmailAddress() {
            if (!IsAddressValid(CurrentInputEmailAddress)) {
                panelAnimator.SetTrigger("submittedInvalidEmail");
                return;
            }
            CommandUtil.Execute(new PhoenixStoreEmailCommand(CurrentInputEmailAddress, panelAnimator, "submittedToServer")
                                     .ThenEither(x => x.Success,
                                     x => onSubmissionSuccess(),
                                     x => onSubmissionError(x.ErrorMessage)));
        }

        public bool IsAddressValid(string emailAddress) {
            // Only requires an "@" and more than three characters, so "a@b" fails while "a@bc"
            // passes.
            return emailAddress.Contains("@") && emailAddress.Length > 3;
        }

        private void onSubmissionSuccess() {
            panelAnimator.SetTrigger("submissionSucceeded");
        }

        private void onSubmissionError(string errorMessage) {
            Debug.LogWarning("Email submission error: " + errorMessage);
            panelAnimator.SetTrigger("submissionFailed");
        }
    }
}
