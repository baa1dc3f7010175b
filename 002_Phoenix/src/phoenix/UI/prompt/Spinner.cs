/*
 * A prompt with no choices that stays open until Stop sets Resolved. Its data holds a
 * BasicDescription from the message and a BasicName from the title, each added only when given.
 */
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.ui.prompt.prompts;
using phoenix.data.basic;

namespace phoenix.UI.prompt
{
    public class Spinner : IPromptWithData
    {
		public DataComposition PromptData { get; private set; }
		public bool Resolved { get; private set; }

		public readonly LocalizedString ShownMessage;
		public readonly LocalizedString ShownTitle;

		public Spinner(LocalizedString shownMessage = null, LocalizedString shownTitle = null)
		{
			ShownMessage = shownMessage;
			ShownTitle = shownTitle;

			this.PromptData = new DataComposition();
			if (ShownMessage != null)
			{
				// DisplayText is read once here, so the data keeps the text as it was at
				// construction.
				this.PromptData.Add(new BasicDescription(ShownMessage.DisplayText));
			}
			if (ShownTitle != null)
			{
				this.PromptData.Add(new BasicName(ShownTitle.DisplayText));
			}
		}

		public void Stop()
		{
			this.Resolved = true;
		}
    }
}
