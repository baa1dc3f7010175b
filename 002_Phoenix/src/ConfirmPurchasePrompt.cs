using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ui;
using solnerex.core.ui.prompt.prompts;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.basic;
using phoenix.data.rewards;
using phoenix.data.rewards.components;
using phoenix.enums;
using phoenix.faction.renderer;
using phoenix.UI;
using phoenix.UI.itemlist;
using phoenix.UI.prompt.data;

using phoenix.commerce.buyCommand;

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
