/*
 * A prompt resolved with Register, Login or Cancel; dismissing it counts as choosing Cancel.
 */
using solnerex.core.ui.prompt.prompts;

namespace phoenix.UI.prompt
{
    public class RegistrationUpSellPrompt : ResolvablePrompt<RegistrationUpSellPrompt.RegistrationUpSellPromptChoice>, IDismissablePrompt
    {
        public enum RegistrationUpSellPromptChoice 
        {
            Register,
            Login,
            Cancel
        }
        public void Dismiss()
        {
            Resolve(RegistrationUpSellPromptChoice.Cancel);
        }
    }
}
