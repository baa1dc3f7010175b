/*
 * A carousel of the player's totems, meaning collectible products with a positive owned count,
 * sorted by product sort order. Start builds the list, starts at the account's current totem, and
 * wires the arrow buttons. Each move clamps the index and calls RenderTotems. RenderTotems feeds
 * the previous, current and next totems to three SubscriptionProviders and writes the current
 * totem's ID into the SelectedTotem on the named context object.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.collection;
using phoenix.attributes;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using phoenix.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.dialogs {
	public class TotemSelectView : MonoBehaviour {
		/// <summary>
		/// Name of the context object whose SelectedTotem receives the displayed totem.
		/// </summary>
		public const string ContextName = "DeckSelectContext";

		[SerializeField]
		private SubscriptionProvider right;
		[SerializeField]
		private SubscriptionProvider left;
		[SerializeField]
		private SubscriptionProvider selected;
		[SerializeField] 
		private Button leftButton;
		[SerializeField] 
		private Button rightButton;

		private int totemIndex;
		private List<ArchetypeComponent> ownedTotems = new List<ArchetypeComponent>();
		/// <summary>
		/// Given to a side slot when there is no neighbour on that side.
		/// </summary>
		private readonly solnerex.core.data.composition.DataComposition clearedComposition = new solnerex.core.data.composition.DataComposition();

		private void Start() {
			var collection = Collection.Find();
			var archetypes = Archetypes.Find();
			var account = AccountProvider.Find();

			foreach (var kvp in collection.CardCounts) {
				// Entries with zero total are skipped.
				if (kvp.Value.Total > 0) {
					try {
						// The indexer throws KeyNotFoundException for keys with no archetype; the
						// catch below skips such entries.
						var archetype = archetypes.All[kvp.Key];
						var product = archetype.TryGetOne<ProductData>();
						if (product != null && product.ProductType == ProductTypes.Collectibles) {
							ownedTotems.Add(archetypes.All[kvp.Key]);
						}

						// The list is re-sorted after each collection entry, ascending by sort
						// order, and a null order counts as 0.
						ownedTotems = ownedTotems.OrderBy(x => x.GetAttribute<int?>(PhoenixAttributes.ProductSortOrder).Value ?? 0).ToList();
					} catch (KeyNotFoundException) {
						//This is a weird totem call.
					}
				}
			}

			var accountTotemID = account.Account.GetOne<phoenix.totems.TotemData>().TotemID;

			// With no account totem the index is 0; an ID not found in the list gives a negative
			// index, which is handled below.
			totemIndex = (accountTotemID != null) ? ownedTotems.Select(x => x.ArchetypeID).FirstIndexOf(x => x == accountTotemID) : 0;

			if (totemIndex < 0) {
				totemIndex = 0;
				Debug.LogErrorFormat("Unable to find the totem with id {0} in the list of owned totems. Defaulting to the first in the list for display!", accountTotemID);
			}

			leftButton.onClick.AddListener(MoveLeft);
			rightButton.onClick.AddListener(MoveRight);
			RenderTotems();
		}

		public void MoveLeft() {
			totemIndex--;
			totemIndex = Mathf.Max(0, totemIndex);
			RenderTotems();
		}

		public void MoveRight() {
			totemIndex++;
			// With an empty list this yields -1, but RenderTotems then hides the view without
			// indexing.
			totemIndex = Mathf.Min(ownedTotems.Count - 1, totemIndex);
			RenderTotems();
		}

		private void RenderTotems() {
			if (ownedTotems.Count > 0) {
				// Disable the left button
				var arrowHasLeftData = totemIndex - 1 >= 0;
				leftButton.interactable = arrowHasLeftData;
				left.GetComponent<Image>().enabled = arrowHasLeftData;

				left.Data = arrowHasLeftData ? ownedTotems[totemIndex - 1].Composition : clearedComposition;

				// Disable the right button
				var arrowHasRightData = totemIndex + 1 < ownedTotems.Count;
				rightButton.interactable = arrowHasRightData;
				right.GetComponent<Image>().enabled = arrowHasRightData;

				right.Data = arrowHasRightData ? ownedTotems[totemIndex + 1].Composition : clearedComposition;

				selected.Data = ownedTotems[totemIndex].Composition;

				// Rewritten on every render, so the context always holds the totem currently
				// shown.
				ContextObjectUtil.GetContextObjectByComponent<SelectedTotem>(ContextName).Totem = ownedTotems[totemIndex].ArchetypeID;
			} else {
				// With no owned totems the whole view is hidden.
				gameObject.SetActive(false);
			}
		}
	}
}
