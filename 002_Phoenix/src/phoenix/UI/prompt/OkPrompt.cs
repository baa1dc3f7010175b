using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.ui.prompt.prompts;
using JetBrains.Annotations;
using phoenix.data.basic;

namespace phoenix.UI.prompt;

/// <summary>
/// A basic message-and-okay-button prompt. The player may be told something without feedback.
/// </summary>
[PublicAPI]
public class OkPrompt : DismissablePrompt, IPromptWithData
{
	/// <summary>
	/// The title to display to the player when prompted.
	/// </summary>
	public readonly LocalizedString ShownTitle;
	/// <summary>
	/// The message to display to the player when prompted.
	/// </summary>
	public readonly LocalizedString ShownMessage;

	/// <summary>
	/// Constructor.
	/// </summary>
	public OkPrompt(LocalizedString shownMessage, LocalizedString shownTitle = null)
	{
		ShownTitle = shownTitle;
		ShownMessage = shownMessage;
	}

	/// <inheritdoc cref="IPromptWithData.GeneratePromptData"/>
	public DataComposition GeneratePromptData()
	{
		// ShownMessage has no default and is dereferenced here, so it must not be null.
		var prompt = new DataComposition
		{
			new BasicDescription(ShownMessage.DisplayText)
		};

		// The title is optional; without it the composition carries no name at all.
		if (ShownTitle != null)
		{
			prompt.Add(new BasicName(ShownTitle.DisplayText));
		}

		return prompt;
	}
}
