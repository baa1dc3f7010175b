using System.Collections;
using solnerex.core.commands;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;

namespace phoenix.account.commands
{
    /// Asks a guest to register: Register opens the registration form, Login logs out to the login screen, Cancel plays on.
    public class ShowRegistrationUpSellPrompt : Command
    {
        protected override IEnumerator execute()
        {
            var prompt = new RegistrationUpSellPrompt();
            yield return new DisplayPhoenixPrompt(PhoenixModalScope.Application, prompt);
            switch (prompt.Result)
            {
                case RegistrationUpSellPrompt.RegistrationUpSellPromptChoice.Register:
                    yield return new PromptPlayerForRegistration();
                    break;
                case RegistrationUpSellPrompt.RegistrationUpSellPromptChoice.Login:
                    yield return new Logout(true);
                    break;
            }
        }
    }
}
