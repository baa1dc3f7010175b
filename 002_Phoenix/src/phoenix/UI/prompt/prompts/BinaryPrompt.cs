/*
 * Two-choice prompt resolved with a bool that also builds a data composition for renderers. The
 * composition holds the message as a description and both buttons, negative first and then
 * positive, plus the title as a name when one is given.
 */
using UnityEngine.Assertions;

using solnerex.core.localization;
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;

using phoenix.UI.prompt.data;
using phoenix.UI.prompt.commands;

using System.Collections.Generic;

namespace phoenix.UI.prompt.prompts
{
	public class BinaryPrompt : ResolvablePrompt<bool>, IPromptWithData {

		public DataComposition PromptData { get; private set;}

		public readonly LocalizedString Message;
		public readonly LocalizedString Title;
		public readonly LocalizedString NegativeChoiceText;
		public readonly LocalizedString PositiveChoiceText;

		public BinaryPrompt(LocalizedString message, LocalizedString negativeChoice, LocalizedString positiveChoice, LocalizedString title = null){
			this.Message = message;
			this.Title = title;
			this.NegativeChoiceText = negativeChoice;
			this.PositiveChoiceText = positiveChoice;
			this.PromptData = new DataComposition();
			// Message is dereferenced here, so it must not be null; its display text is captured
			// as a string at construction.
			this.PromptData.Add<phoenix.data.basic.BasicDescription>(new phoenix.data.basic.BasicDescription(Message.DisplayText));
			this.PromptData.Add<PromptButtonsData>(new PromptButtonsData(new List<PromptButtonData>{new PromptButtonData(NegativeChoiceText), new PromptButtonData(PositiveChoiceText)}));
			// Without a title, no BasicName is added to the data.
			if(Title != null){
				this.PromptData.Add<solnerex.core.data.composition.BasicName>(new global::solnerex.core.data.composition.BasicName(Title.DisplayText));
			}
		}
	}
}
