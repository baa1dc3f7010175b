using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.ui.prompt.prompts;
using phoenix.data.basic;

namespace phoenix.UI.prompt;

/// <summary>
/// A prompt to show some information about something.
/// </summary>
public class InfoPrompt : DismissablePrompt, IPromptWithData
{
	/// <summary>
	/// The title to display as part of the information.
	/// </summary>
	public readonly LocalizedString ShownTitle;
	/// <summary>
	/// The message to display as part of the information.
	/// </summary>
	public readonly LocalizedString ShownMessage;
	/// <summary>
	/// A URL that offers more information.
	/// </summary>
	public readonly string InfoUrl;

	/// <summary>
	/// Constructor
	/// </summary>
	public InfoPrompt(LocalizedString shownMessage, LocalizedString shownTitle, string infoUrl)
	{
		ShownTitle = shownTitle;
		ShownMessage = shownMessage;
		InfoUrl = infoUrl;
	}

	/// <inheritdoc cref="IPromptWithData.GeneratePromptData"/>
	public DataComposition GeneratePromptData()
	{
		// Message becomes the description and title the name, as in the other prompts. UrlData is
		// always added, even when InfoUrl is null or empty.
		var prompt = new DataComposition
		{
			new BasicDescription(ShownMessage.DisplayText)
			, new BasicName(ShownTitle.DisplayText)
			, new UrlData(InfoUrl)
		};

		return prompt;
	}
}
