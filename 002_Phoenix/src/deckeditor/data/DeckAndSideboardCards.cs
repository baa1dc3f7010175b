/*
 * Wraps several card sources as one deck-edit list and derives figures from a single source: its
 * mana card count, the tallest bar of its cost curve, and the deck's colours through DeckUtil.
 * Expanded marks the list dirty only when the value actually changes. Version adds the
 * advanced-deck-builder preference's version, so changing that preference also counts as a change
 * to this list.
 */
using phoenix.deckEditor;
using System.Collections.Generic;
using System.Linq;
using phoenix.enums;
using phoenix.data.Cards;

namespace deckeditor.data
{
	public class DeckAndSideboardCards : MultisourceDeckEditList
	{
		public readonly bool CanRemove;
		private bool expanded;

		public DeckAndSideboardCards(List<ICardSource> sources, bool canRemove) : base(sources)
		{
			CanRemove = canRemove;
		}

		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (expanded != value)
				{
					expanded = value;
					markDirty();
				}
			}
		}

		public int SingleSourceTotalManaCardCount(ArchetypeSourceData.Sources pileSource, bool includeAdvanced = false)
		{
			// Single throws when no source, or more than one source, has the requested
			// ArchetypeSource.
			var sourceScroll = sources.Single(x => x.ArchetypeSource == pileSource);
			return sourceScroll.Items.Where(x => isMana(x, includeAdvanced)).Select(manaCard => manaCard.Count).Sum();
		}

		/// <summary>
		/// Power cards count as mana; advanced mana cards count only when includeAdvanced is true.
		/// </summary>
		private static bool isMana(ArchetypeStack stack, bool includeAdvanced)
		{
			var cardType = stack.Archetype.CardTypeData;
			var result = cardType.CardType == CardTypes.Power;
			if (result && !includeAdvanced)
			{
				result = !cardType.IsAdvancedMana;
			}
			return result;
		}

		private const int MaximumCost = 8;
		/// <summary>
		/// Buckets for costs 0 through 7, with bucket 7 collecting every cost of 7 or more; the
		/// dictionary is shared between calls, so HighestCostCount zeroes it first.
		/// </summary>
		private readonly Dictionary<int, int> costToCount = new Dictionary<int, int> { { 0, 0 }, { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 0 }, { 5, 0 }, { 6, 0 }, { 7, 0 } };

		/// <summary>
		/// Returns the height of the tallest bar in the non-Power cost curve; for example three
		/// 2-cost cards and five 9-cost cards give buckets 2→3 and 7→5, so the result is 5.
		/// </summary>
		public float HighestCostCount(ArchetypeSourceData.Sources pileSource)
		{
			float result = 0;

			//clear out previous calculations
			for (int i = 0; i < MaximumCost; ++i)
			{
				costToCount[i] = 0;
			}

			var pile = sources.Single(x => x.ArchetypeSource == pileSource);
			var cards = pile.Items.Where(x => x.Archetype.CardTypeData.CardType != CardTypes.Power);

			foreach (var card in cards)
			{
				int cost = card.Archetype.CardCostData.Cost;
				if (cost >= 7)
					cost = 7;
				costToCount[cost] += card.Count;
			}

			result = costToCount.Max(x => x.Value);
			return result;
		}

		public System.Tuple<List<Colors>, List<Colors>> GetThresholdColors()
		{
			System.Tuple<List<Colors>, List<Colors>> PrimaryAndSecondaryColors = DeckUtil.GetColorsForDeck(GetSourceItems(ArchetypeSourceData.Sources.Deck));

			return PrimaryAndSecondaryColors;
		}

		public IEnumerable<Colors> GetAllColors()
		{
			System.Tuple<List<Colors>, List<Colors>> PrimaryAndSecondaryColors = DeckUtil.GetColorsForDeck(GetSourceItems(ArchetypeSourceData.Sources.Deck));

			return PrimaryAndSecondaryColors.Item1.Concat(PrimaryAndSecondaryColors.Item2);
		}

		public override ulong Version
		{
			get { return base.Version + phoenix.preferences.Prefs.Instance.DisableAdvancedDeckBuilder.Version; }
		}
	}
}
