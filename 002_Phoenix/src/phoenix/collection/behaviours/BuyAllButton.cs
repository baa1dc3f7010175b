/*
 * On click, takes the data composition from the DeckEditScene's SubscriptionProvider and shows a
 * BuyAllPrompt for it in the logged-in session modal scope. FindOrThrow throws when no
 * DeckEditScene exists.
 */
using solnerex.core;
using UnityEngine;
using solnerex.core.commands;
using phoenix.commerce;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using solnerex.core.data;
using solnerex.core.commerce;
using phoenix.commerce.external;
using solnerex.core.archetypes;
using solnerex.core.collection;

namespace phoenix.collection.behaviours
{
	public class BuyAllButton : MonoBehaviour
	{
		public void Event_OnClick()
		{
			var data = Finder.FindOrThrow<DeckEditScene>().GetComponent<SubscriptionProvider>().Data;

			var buyAllPrompt = new BuyAllPrompt(data);
			var displayPromptCommand = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, buyAllPrompt);
			
			CommandUtil.Execute(displayPromptCommand);
		}
	}
}
