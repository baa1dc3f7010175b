using System.Collections.Generic;
using solnerex.core.localization;
using phoenix.UI.prompt.data;

namespace phoenix.UI.prompt;

/// <summary>
/// A prompt with a message and two buttons: a negative and a positive choice.
/// </summary>
public class BinaryPrompt : GenericChoicePrompt
{
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="message">A message to display to the player when prompted.</param>
	/// <param name="title">A title to display to the player when prompted.</param>
	/// <param name="negativeButtonText">When the user disagrees with the underlying statement, this is what they select.</param>
	/// <param name="positiveButtonText">When the user agrees with the underlying statement, this is what they select.</param>
	public BinaryPrompt(
		LocalizedString message, LocalizedString title, LocalizableText negativeButtonText, LocalizableText positiveButtonText)
		: base(message, title, new PromptButtonsData(new List<PromptButtonData>
		{
			new(negativeButtonText)
			, new(positiveButtonText)
		}))
	{
	}
}
