/*
 * Dismissable preview prompt that bundles a deck reward's name, description and reward data into a
 * single DataComposition for display.
 */
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;
using solnerex.core.util;
using phoenix.achievements.data;
using phoenix.cards;
using phoenix.data;
using phoenix.data.basic;
using phoenix.data.Cards;
using phoenix.UI.itemlist;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI.prompt.prompts
{
	public class DeckRewardPreviewPrompt : DismissablePrompt, IPromptWithData
	{
		public DataComposition PromptData { get; private set; }

		public DeckRewardPreviewPrompt(BasicName nameData, BasicDescription descriptionData, DeckRewardData rewardData) : base()
		{
			this.PromptData = new DataComposition(nameData, descriptionData, rewardData);
		}
	}
}
