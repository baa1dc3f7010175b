/*
 * A dismissable prompt that carries a purchase's data composition exactly as the caller supplied
 * it, exposed through IPromptWithData.
 */
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ui;
using solnerex.core.ui.prompt.prompts;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.basic;
using phoenix.data.rewards;
using phoenix.enums;
using phoenix.UI;
using phoenix.UI.itemlist;
using phoenix.UI.prompt.data;


namespace phoenix.UI.prompt
{
	public class ConfirmPurchasePrompt : DismissablePrompt, IPromptWithData
	{
		public DataComposition PromptData { get; private set; }

		public ConfirmPurchasePrompt(DataComposition purchaseData) : base()
		{
			this.PromptData = purchaseData;
		}
	}
}
