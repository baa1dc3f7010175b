/*
 * A dismissable prompt with a required message and an optional title, both put into its data as
 * display text taken at construction.
 */
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.ui.prompt.prompts;
using phoenix.data.basic;

namespace phoenix.UI.prompt.prompts
{
	public class OkPrompt : DismissablePrompt, IPromptWithData
	{
		public DataComposition PromptData { get; private set; }

		public readonly LocalizedString ShownTitle;
		public readonly LocalizedString ShownMessage;

		public OkPrompt(LocalizedString shownMessage, LocalizedString shownTitle = null)
		{
			this.ShownTitle = shownTitle;
			this.ShownMessage = shownMessage;

            // shownMessage must not be null, since its DisplayText is read directly.
            this.PromptData = new DataComposition(new BasicDescription(ShownMessage.DisplayText));

			// Without a title, the data holds only the description.
			if (ShownTitle != null) 
			{
				this.PromptData.Add<solnerex.core.data.composition.BasicName> (new solnerex.core.data.composition.BasicName(ShownTitle.DisplayText));
			}
		}
	}
}
