using System.Collections;
using solnerex.core.commands;
using phoenix.account.commands;
using phoenix.UI.prompt;
using UnityEngine;

namespace phoenix.login.ui
{
   /// <summary>
   /// Handles showing the player registration dialog and taking the player to the login screen or whatever makes sense.
   /// </summary>
   public class GoToPlayerRegistration : MonoBehaviour
   {
      [SerializeField]
      [Tooltip("The login UI from which the player registration dialog was shown.")]
      private GameObject loginDialog;

      /// <summary>
      /// Shows the player registration dialog.
      /// </summary>
      public void ShowPlayerRegistrationDialog()
      {
         // The value returned by Execute is ignored, so this returns without waiting for the
         // player's choice.
         solnerex.core.commands.CommandUtil.Execute(showPlayerRegistrationDialog());
      }

      /// <summary>
      /// The actual command to execute when showing the player registration dialog and taking the player to the login
      /// screen.
      /// </summary>
      /// <returns>
      /// An iterator containing the results of the command.
      /// </returns>
      private IEnumerator showPlayerRegistrationDialog()
      {
         var promptForRegistrationCmd = new PromptPlayerForRegistration();
         // Yielding the command waits until the player has picked, so PromptChoice is set below.
         yield return promptForRegistrationCmd;

         //If we're showing this from a dialog, close the parent dialog at this point.
         if (loginDialog != null && promptForRegistrationCmd.PromptChoice == RegistrationPrompt.RegistrationPromptChoice.Back)
         {
            loginDialog.SetActive(false);
         }
         else if (promptForRegistrationCmd.PromptChoice == RegistrationPrompt.RegistrationPromptChoice.Login &&
             (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.Login)) //If you're on the login screen you don't need to log out or change scenes, but you could.
        {
            CommandUtil.Execute(new Logout());
         }
      }
   }
}
