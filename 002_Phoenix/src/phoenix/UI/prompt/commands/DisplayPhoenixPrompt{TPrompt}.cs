using solnerex.core.ui.prompt.commands;
using solnerex.core.ui.prompt.prompts;
using JetBrains.Annotations;

namespace phoenix.UI.prompt.commands;

/// <summary>
/// A command that displays the given prompt in a Phoenix prompter of the given scope.
/// </summary>
/// <typeparam name="TPrompt">The type of prompt to display.</typeparam>
[PublicAPI]
public class DisplayPhoenixPrompt<TPrompt> : DisplayScopedModalPrompt<PhoenixModalPromptScopes, TPrompt>
where TPrompt : IPrompt
{
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="scope">The prompter scope in which the prompt should be displayed.</param>
	/// <param name="prompt">The prompt.</param>
	public DisplayPhoenixPrompt(PhoenixModalPromptScopes scope, TPrompt prompt)
		: base(scope, prompt)
	{
	}
}
