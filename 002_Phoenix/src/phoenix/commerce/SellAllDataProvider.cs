/*
 * Works out, for each sellable rarity, how many copies of each card the player owns beyond a keep
 * threshold, and what selling them is worth. It exposes these as SellAllCardsData and sells the
 * selection as one command. Results are cached against the collection and pricing versions, and
 * dirtyUpdate rebuilds them lazily when either changes. Every public reader calls dirtyUpdate
 * first. Request must be called, and initialization must finish, before the other members are
 * used; until then dirtyUpdate only logs an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using phoenix.attributes;
using phoenix.collection;
using phoenix.commerce.commands;
using phoenix.data;
using phoenix.data.DeckEditor.dialogs;
using solnerex.core.util;
using phoenix.enums;
using UnityEngine;

namespace phoenix.commerce
{
	/// <summary>
	/// Presents all the information needed to drive a sell all cards dialog, and provides an endpoint to sell them
	/// </summary>
	public class SellAllDataProvider : MonoBehaviour, IAsyncData, IVersionedModel
	{
		private Collection collection = null;
		private SinglesPricingProvider singlesPricing = null;
		private Archetypes archetypes = null;
		/// <summary>
		/// Copies kept of each card; only the surplus above this count is sold. Owning 6 lists 2
		/// for sale, while owning 4 or fewer lists none.
		/// </summary>
		private const int sellAmountThreshold = 4;

		private TransactionMutex transactions = null;
		private Command sellCommand = null;
		private bool initialized;
		private ulong cachedCollectionVersion = 0;
		private ulong cachedPricingVersion = 0;
		/// <summary>
		/// Card-to-surplus-count map for each rarity, rebuilt whenever the collection version
		/// changes. All five sellable rarities are seeded up front, so indexing by any of them
		/// always finds a map.
		/// </summary>
		private readonly Dictionary<Rarities, Dictionary<ArchetypeID, int>> cardSellLists = new Dictionary<Rarities, Dictionary<ArchetypeID, int>>(RaritiesComparer.Default) {{Rarities.Common, new Dictionary<ArchetypeID, int>()}, {Rarities.Uncommon, new Dictionary<ArchetypeID, int>()}, {Rarities.Rare, new Dictionary<ArchetypeID, int>()}, {Rarities.Legendary, new Dictionary<ArchetypeID, int>()}, {Rarities.Weekly, new Dictionary<ArchetypeID, int>()}};
		/// <summary>
		/// Summed sell price for each rarity, recomputed when the pricing version or the sell lists
		/// change.
		/// </summary>
		private readonly Dictionary<Rarities, int> raritySellValues = new Dictionary<Rarities, int>(RaritiesComparer.Default) {{Rarities.Common, 0}, {Rarities.Uncommon, 0}, {Rarities.Rare, 0}, {Rarities.Legendary, 0}, {Rarities.Weekly, 0}};
		private readonly Rarities[] raritiesToSellList = new[]{Rarities.Common, Rarities.Uncommon, Rarities.Rare, Rarities.Legendary, Rarities.Weekly};

		private SellAllCardsData sellData = null;

		public bool Initialized
		{
			get { return initialized; }
		}

		public ulong Version
		{
			get
			{
				dirtyUpdate();
				// The reported version is the sum of the two cached source versions, which
				// dirtyUpdate refreshes first.
				return cachedCollectionVersion + cachedPricingVersion;
			}
		}

		public void Request()
		{
			if (!initialized)
				StartCoroutine(initialize());
		}

		private IEnumerator initialize()
		{
			Finder.FindOrThrow(out archetypes);
			Finder.FindOrThrow(out collection);
			Finder.FindOrThrow(out singlesPricing);
			Finder.FindOrThrow(out transactions);
			// Waits one frame at a time until the collection, pricing and archetype sources all
			// report initialized. The transaction mutex is looked up but not waited on.
			while (! collection.Initialized || ! singlesPricing.Initialized || ! archetypes.Initialized)
				yield return null;
			
			// The data object is built only once all sources are ready, since it receives this
			// provider.
			sellData = new SellAllCardsData(this);
			new DataComposition(sellData);
			
			initialized = true;
			// Fills the caches right away so the first reader sees computed values.
			dirtyUpdate();
		}

		public SellAllCardsData SellData
		{
			get
			{
				// Each read restores every rarity to its full list, undoing any
				// ClearSellListRarity applied to the data since the last read.
				resetSellData();
				return sellData;
			}
		}

		private void resetSellData()
		{
			dirtyUpdate();
			foreach (Rarities rarity in raritiesToSellList)
				AddSellListRarity(rarity);
		}

		#region These values are probably better placed up one level, but they should get recalculated well in advance of most access

		private void dirtyUpdate()
		{
			if (! initialized)
			{
				Debug.LogError("SellAllDataProvider not initialized!", this);
				return;
			}
			// Neither source changed since the last pass, so the caches stand.
			if (cachedCollectionVersion == collection.Version && cachedPricingVersion == singlesPricing.Version)
				return;

			if (cachedCollectionVersion != collection.Version)
			{
				// reset the sell lists
				foreach (var list in cardSellLists)
					list.Value.Clear();

				// then add ourselves into the relevant list
				foreach (KeyValuePair<ArchetypeID, CardCount> pair in collection.CardCounts)
				{
					// Total copies owned of this card.
					int amt = pair.Value.Total;
					ArchetypeComponent arch;
					// Only cards above the threshold whose archetype is known are considered; all
					// others are skipped.
					if (amt > sellAmountThreshold && archetypes.All.TryGetValue(pair.Key, out arch))
						countCardIfSellable(arch, amt);
				}
				
				cachedCollectionVersion = collection.Version;
				
				// and we need to update the prices, because the cards that we're counting have changed
				cachedPricingVersion = 0;
			}

			// A collection change zeroed cachedPricingVersion above, so in that case this branch
			// normally reprices the new lists.
			if (cachedPricingVersion != singlesPricing.Version)
			{
				calculateSellPrices();
				cachedPricingVersion = singlesPricing.Version;
			}
		}

		private void countCardIfSellable(ArchetypeComponent arch, int ownedAmount)
		{
			// Only PhoenixCardArchetype entries carry rarity data, so other archetype kinds never
			// enter a list.
			PhoenixCardArchetype card = arch as PhoenixCardArchetype;
			if (card != null)
			{
				var cardTypeData = card.CardTypeData;
				// A card with no rarity, or with a rarity outside the five sellable ones, stays
				// out of every list.
				bool cardIsSellable = cardTypeData.Rarity.HasValue
				                       && raritiesToSellList.ArrayContains(cardTypeData.Rarity.Value, RaritiesComparer.Default);

				if (cardIsSellable)
				{
					Rarities rarity = cardTypeData.Rarity.Value;
					// Example: 7 owned minus the threshold of 4 gives 3 to sell. Collection keys
					// are unique and the lists were just cleared, so Add sees no duplicate.
					int cardsToSell = ownedAmount - sellAmountThreshold;
					cardSellLists[rarity].Add(arch.ArchetypeID, cardsToSell);
				}
			}
		}

		private void calculateSellPrices()
		{
			foreach (Rarities rarity in raritiesToSellList)
			{
				raritySellValues[rarity] = 0;
				// Each surplus copy is priced by its index. A card with 3 surplus copies therefore
				// adds GetSellPrice(id, 0), GetSellPrice(id, 1) and GetSellPrice(id, 2).
				foreach (KeyValuePair<ArchetypeID, int> pair in cardSellLists[rarity])
				for (int i = 0; i < pair.Value; i++)
					raritySellValues[rarity] += singlesPricing.GetSellPrice(pair.Key, i);
			}
		}

		public bool AnyToSell
		{
			get
			{
				dirtyUpdate();
				// Returns true as soon as any rarity has a card listed. It reads the computed
				// lists, not the possibly cleared ones in sellData.
				foreach (KeyValuePair<Rarities, Dictionary<ArchetypeID, int>> list in cardSellLists)
					if (! list.Value.IsEmpty())
						return true;
				return false;
			}
		}
		
		public int TotalSellValue
		{
			get
			{
				dirtyUpdate();
				int sum = 0;
				// Totals the computed per-rarity values, whichever rarities are currently cleared
				// in SellData.
				foreach (KeyValuePair<Rarities, int> pair in raritySellValues)
					sum += pair.Value;
				return sum;
			}
		}

		#endregion

		public void AddSellListRarity(Rarities rarity)
		{
			dirtyUpdate();
			// Republishes the current list and value for one rarity into sellData, so that rarity
			// is included in SellAll.
			sellData.SellCards[rarity] = new SellCardsRarityData(rarity, cardSellLists[rarity], raritySellValues[rarity]);
		}

		public void ClearSellListRarity(Rarities rarity)
		{
			dirtyUpdate();
			// An empty list with zero value leaves this rarity out of SellAll.
			sellData.SellCards[rarity] = new SellCardsRarityData(rarity, new Dictionary<ArchetypeID, int>(), 0);
		}

		/// <summary>
		/// False while a SellArchetype transaction is running.
		/// </summary>
		public bool TransactionAvailable { get { return ! transactions.TransactionInProgress(TransactionType.SellArchetype); } }

		public void SellAll()
		{
			// Only one sale runs at a time: sellCommand stays set until the chain's first
			// continuation clears it.
			if (TransactionAvailable && sellCommand == null)
			{
				Dictionary<ArchetypeID, int> allCards = new Dictionary<ArchetypeID, int>();
				// Merges every rarity as currently set in sellData, so cleared rarities add
				// nothing. Each card has a single rarity, so an id appears in only one list.
				foreach (var kvp in sellData.SellCards)
				{
					foreach (ArchetypeID id in kvp.Value.CardsToSell.Keys)
						allCards.Add(id, kvp.Value.CardsToSell[id]);
				}


				// After the sale, the guard is cleared and then sellData is rebuilt from the
				// updated collection.
				sellCommand = new SellArchetypesCommand(allCards)
					.Then(() => { sellCommand = null; })
					.Then(new AtomicAction(resetSellData))
					.AsCommand();
				CommandUtil.Execute(sellCommand);
			}
		}
	}
}
