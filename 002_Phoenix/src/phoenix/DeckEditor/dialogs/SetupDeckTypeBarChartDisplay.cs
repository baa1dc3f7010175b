/*
 * When the deck and sideboard data change, sets each bar's fill to the share of deck cards of its
 * visual type and its label to the localized count.
 */
using phoenix.data.Cards;
using phoenix.DeckEditor;
using phoenix.deckEditor;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;
namespace phoenix.DeckEditor.dialogs
{
	public class SetupDeckTypeBarChartDisplay : VersionedSubscriber<global::deckeditor.data.DeckAndSideboardCards>
	{
		[SerializeField]
		DeckStatBarItem[] barItems;

		protected override void dirtyUpdate ()
		{
			var items = model.GetSourceItems(ArchetypeSourceData.Sources.Deck);

			foreach (var item in barItems) {
				updateDisplay(item, items);
			}
		}

		private void updateDisplay (DeckStatBarItem item, System.Collections.Generic.List<ArchetypeStack> stackItems)
		{
			var itemType = item.VisualType;
			float typeCount = 0;
			float totalCount = 0;
			foreach (var stack in stackItems) {
				var CardTypeData = stack.Archetype.CardTypeData;
				var data = CardTypeData.GetVisualType();
				if (data == itemType) {
					typeCount += stack.Count;
				}

				totalCount+=stack.Count;
			}

			// For example, 10 copies of the bar's type in 40 cards give 0.25; an empty list gives
			// 0.
			item.Image.fillAmount = stackItems.Count > 0 ? typeCount / totalCount : 0;
			item.Label.text = L.LT(string.Format("deckbuilder.stats.types.{0}", itemType.ToString().ToLower()), typeCount);
		}
	}
}
