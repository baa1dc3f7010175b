using UnityEngine.UI;
using solnerex.core;
using solnerex.core.localization;
using solnerex.core.session;
using phoenix.cards;
using phoenix.deckEditor;
using phoenix.network;
using phoenix.platform.providers;
using phoenix.DeckEditor;
using phoenix.UI;
using phoenix.data.profile.changepassword.messages;

namespace phoenix.data.profile.changepassword
{
	/// <summary>
	/// This class has the responsibility of providing behaviors for the ChangePasswordDialog.
	/// </summary>
	public class ChangePasswordDialogController : UnityEngine.MonoBehaviour
	{			
		//make sure you wire these up in inspector
		[UnityEngine.SerializeField] InputField OldPasswordInput;
		[UnityEngine.SerializeField] InputField NewPasswordInput1;
		[UnityEngine.SerializeField] InputField NewPasswordInput2;
		[UnityEngine.SerializeField] Text ErrorHeader;
		[UnityEngine.SerializeField] UnityEngine.GameObject ProgressDialog;
		[UnityEngine.SerializeField] Text ProgressHeader;
		[UnityEngine.SerializeField] Text ProgressBody;
		[UnityEngine.SerializeField] UnityEngine.GameObject ProgressCloseButton;
		
		/// <summary>
		/// Saves the new password to the server if all verification checks are complete.
		/// </summary>
		public void SaveClicked()
		{
			// This sets passwordInputConflict and ErrorHeader, so it must run before the flag is
			// read.
			checkForPasswordConflicts();

			if (!passwordInputConflict)
			{
				// Only the second field's text is sent. It matched the first once every '|' was
				// removed from both.
				finalNewPassword = NewPasswordInput2.text;
				// The result comes back through handlePassword. The session listeners added in
				// Awake also handle the server's messages.
				platformProvider.ChangePassword(OldPasswordInput.text, finalNewPassword, handlePassword);
				DisplayDialog(L.LT("landing.passwordchange.saving.header.label"), L.LT("landing.passwordchange.saving.header.label"), false);
			}
		}

		/// <summary>
		/// msg is never read, which is why handlePassword can pass null.
		/// </summary>
		private void handlePasswordChangeSuccess(PasswordChangeSuccessful msg)
		{
			closeDialog();
			DisplayDialog(L.LT("landing.passwordchange.saving.success.header.label"), L.LT("landing.passwordchange.saving.success.body.label"), true);
		}

		private void handlePasswordChangeFailure(PasswordChangeFailed msg)
		{
			passwordFail(msg.FailureReason.DisplayText);
		}

		/// <summary>
		/// Shows the message as given, so callers must pass text that is already localized.
		/// </summary>
		private void passwordFail(string localizedMessage)
		{
			closeDialog();
			DisplayDialog(L.LT("landing.passwordchange.saving.failure.header.label"), localizedMessage, true);
		}

		private void closeDialog()
		{
			ProgressHeader.text = string.Empty;
			ProgressBody.text = string.Empty;
			ProgressDialog.SetActive(false);
		}
        
		/// <summary>
		/// Listeners added here are removed only in OnDestroy, so they stay active while the
		/// component is disabled.
		/// </summary>
		private void Awake()
		{
			Finder.FindOrThrow(out platformProvider);
			Finder.TryFind(out session);

			session.AddListener<PasswordChangeSuccessful>(handlePasswordChangeSuccess);
			session.AddListener<PasswordChangeFailed>(handlePasswordChangeFailure);
		}
        
		private void OnDisable()
		{
			//Always clear out text fields when closing the dialog
			OldPasswordInput.text = string.Empty;
			NewPasswordInput1.text = string.Empty;
			NewPasswordInput2.text = string.Empty;
		}
		
		private string finalNewPassword = string.Empty;
		
		/// <summary>
		/// Handles the password response from the server on 'ChangePass'.
		/// </summary>
		private void handlePassword(bool success, string errorMessageLocKey)
		{
			if (success)
			{
				handlePasswordChangeSuccess(null);
			}
			else
			{
				// The server's error key is localized first, then placed in the change-error
				// format.
				passwordFail(string.Format(L.LT("landing.passwordchange.changeerror.format"), L.LT(errorMessageLocKey)));
			}
		}

		private bool passwordInputConflict = false;
		
		/// <summary>
		/// Checks for conflicts in the password fields before submitting.
		/// </summary>
		private void checkForPasswordConflicts()
		{
			// '|' is stripped only for the match test, so fields that differ only by '|' count as
			// equal. The blank checks below use the raw text.
			string input1Subbed = NewPasswordInput1.text.Replace("|", string.Empty);
			string input2Subbed = NewPasswordInput2.text.Replace("|", string.Empty);
			// Only the first failing check sets the error: first field blank, then second field
			// blank, then mismatch.
			if (NewPasswordInput1.text == string.Empty) //If the field was empty
			{
				passwordInputConflict = true;
				ErrorHeader.text = L.LT("landing.passwordchange.newpassword1blank.label");
			}
			else if (NewPasswordInput2.text == string.Empty) //If the second field was empty
			{
				passwordInputConflict = true;
				ErrorHeader.text = L.LT("landing.passwordchange.newpassword2blank.label");
			}
			else if (input1Subbed != input2Subbed) //If the two password fields didn't match
			{
				passwordInputConflict = true;
				ErrorHeader.text = L.LT("landing.passwordchange.newpasswordmismatch.label");
			}
			else  //If everything is valid
			{
				passwordInputConflict = false;
				ErrorHeader.text = string.Empty;
			}
		}
		
		/// <summary>
		/// SaveClicked passes false while the request is pending; the success and failure results
		/// pass true.
		/// </summary>
		public void DisplayDialog(string header, string body, bool showClose)
		{
			ProgressHeader.text = header;
			ProgressBody.text = body;
			ProgressDialog.SetActive(true);
			ProgressCloseButton.SetActive(showClose);
		}

		PhoenixPlatformProvider platformProvider;
		SessionProvider session;
		
		private void OnDestroy()
		{
			// session comes from TryFind, so it may be null here.
			if (session != null)
			{
				session.RemoveListener<PasswordChangeSuccessful>(handlePasswordChangeSuccess);
				session.RemoveListener<PasswordChangeFailed>(handlePasswordChangeFailure);
			}
		}
	}
}
