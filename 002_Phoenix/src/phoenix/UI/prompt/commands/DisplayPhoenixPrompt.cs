/*
 * Displays any prompt as a modal within a PhoenixModalScope, passing both straight to the scoped
 * base command.
 */
using solnerex.core.ui.prompt.commands;
using solnerex.core.ui.prompt.prompts;

namespace phoenix.UI.prompt.commands{
	public class DisplayPhoenixPrompt : DisplayScopedModalPrompt<PhoenixModalScope, IPrompt> {
		public DisplayPhoenixPrompt(PhoenixModalScope scope, IPrompt prompt) : base(scope, prompt){}
	}
}
