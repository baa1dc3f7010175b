/*
 * A registration prompt resolved with a Submit, Cancel or Login choice, whose prompt data is a
 * DataComposition holding one PlayerRegistrationFieldData. UpdateFieldData writes the form's five
 * texts into that same object, so anything that reads PromptData afterward gets the new values.
 * Dismiss resolves as Cancel.
 */
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;
using phoenix.login.data;

namespace phoenix.UI.prompt
{
    public class RegistrationPrompt : ResolvablePrompt<RegistrationPrompt.RegistrationPromptChoice>, IDismissablePrompt, IPromptWithData
    {
        public DataComposition PromptData
	    {
	        get { return promptData; }
	    }

	    private readonly DataComposition promptData;
        
        public enum RegistrationPromptChoice
        {
            Submit,
            Cancel,
            Login,
            /// <summary>
            /// Back is an alias with Cancel's value, so resolving with Back cannot be told apart
            /// from Cancel.
            /// </summary>
            Back = Cancel
        }
		
		public RegistrationPrompt (PlayerRegistrationFieldData playerRegistrationFieldData)
        {
            promptData = new DataComposition ();
            promptData.Add (playerRegistrationFieldData);
        }

        public void UpdateFieldData(string emailAddressText, string confirmEmailAddressText, string passwordText,
            string confirmPasswordText, string screenNameText)
        {
            // The object is taken back out of the composition and changed in place; no new data is
            // added.
            var playerRegistrationFieldData = promptData.GetOne<PlayerRegistrationFieldData> ();
            playerRegistrationFieldData.EmailAddressText = emailAddressText;
            playerRegistrationFieldData.ConfirmEmailAddressText = confirmEmailAddressText;
            playerRegistrationFieldData.PasswordText = passwordText;
            playerRegistrationFieldData.ConfirmPasswordText = confirmPasswordText;
            playerRegistrationFieldData.ScreenNameText = screenNameText;
        }

        public void Dismiss()
        {
            Resolve (RegistrationPromptChoice.Cancel);
        }
    }
}
