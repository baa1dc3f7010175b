using System.Collections;
using solnerex.core.commands;
using phoenix.login.data;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;

namespace phoenix.account.commands
{
    /// Shows the registration form to the player and reports the choice made there (submit, log in instead, or back).
    public class PromptPlayerForRegistration : Command
    {
        public RegistrationPrompt.RegistrationPromptChoice PromptChoice { get; private set; }

        protected override IEnumerator execute()
        {
            var prompt = new RegistrationPrompt(new PlayerRegistrationFieldData());
            yield return new DisplayPhoenixPrompt(PhoenixModalScope.Application, prompt);
            PromptChoice = prompt.Result;
        }
    }
}
