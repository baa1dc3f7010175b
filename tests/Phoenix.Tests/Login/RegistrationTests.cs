/*
 * Opens a RegistrationPrompt through a GoToPlayerRegistration link that holds the login dialog
 * object. The test then dismisses the prompt and checks that the login dialog is deactivated and
 * no prompt remains.
 */
using phoenix.login.ui;
using phoenix.UI.prompt;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// The registration form opened from the login dialog: going back from it closes that dialog too.
    public class RegistrationTests : Phoenix.Tests.UI.UiTest
    {
        [Fact]
        public void GoingBackFromRegistrationClosesTheLoginDialogItWasOpenedFrom()
        {
            var prompter = Prompter(new[] { PhoenixModalScope.Application }, View("RegistrationPrompt"));
            var loginDialog = new GameObject("LoginDialog");
            var link = Child<GoToPlayerRegistration>(loginDialog, "RegisterLink");
            Set(link, "loginDialog", loginDialog);
            Frames(1);

            link.ShowPlayerRegistrationDialog();
            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is RegistrationPrompt));
            // The login dialog stays active while registration is shown; only dismissing the
            // registration deactivates it.
            Assert.True(loginDialog.activeSelf);

            ((RegistrationPrompt)prompter.CurrentPrompt).Dismiss();

            Assert.True(EngineLoop.RunUntil(() => !loginDialog.activeSelf));
            Assert.False(prompter.IsPrompting);
        }
    }
}
