/*
 * Dismissable prompt that keeps the data composition given to its constructor and returns it
 * unchanged as PromptData.
 */
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;

namespace phoenix.commerce
{
	public class BuyAllPrompt : DismissablePrompt, IPromptWithData
	{
		private DataComposition data;

		public DataComposition PromptData
		{
			get { return data; }
		}

		public BuyAllPrompt(DataComposition data)
		{
			this.data = data;
		}
	}
}
