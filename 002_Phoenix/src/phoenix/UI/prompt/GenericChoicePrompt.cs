using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.ui.prompt.prompts;
using phoenix.data.basic;
using phoenix.UI.prompt.data;

namespace phoenix.UI.prompt;

/// <summary>
/// A prompt created from arbitrary message/choice options.
/// </summary>
public class GenericChoicePrompt : ChoicePrompt<int>, IPromptWithData
{
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="message">A message to display to the player when prompted.</param>
	/// <param name="title">A title to display to the player when prompted.</param>
	/// <param name="buttonsData">Data about the prompt's buttons.</param>
	protected GenericChoicePrompt(
		LocalizedString message, LocalizedString title, PromptButtonsData buttonsData)
		: base(buttonsData.Buttons.Select((_, i) => i))
	{
		// The base choices are the button indices in list order, so two buttons give choices 0 and
		// 1.
		this.message = message;
		this.title = title;
		this.buttonsData = buttonsData;
	}

	/// <inheritdoc />
	public DataComposition GeneratePromptData()
	{
		var prompt = new DataComposition();

		// DisplayText is read on each call, not cached in the constructor.
		prompt.Add(new BasicDescription(message.DisplayText));
		prompt.Add(new BasicName(title.DisplayText));
		// Every generated composition shares this same buttons data instance.
		prompt.Add(buttonsData);

		return prompt;
	}

	private readonly LocalizedString message;
	private readonly LocalizedString title;
	private readonly PromptButtonsData buttonsData;
}
