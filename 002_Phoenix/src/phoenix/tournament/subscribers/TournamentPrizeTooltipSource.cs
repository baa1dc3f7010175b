/*
 * Fills a sibling string tooltip with a localized description of a single tournament reward. There
 * are three cases. A pack reward names its card set. A random-card reward names its premium state
 * and rarity. A draft-ticket currency reward uses a fixed text. Every model change first clears
 * the tooltip, so any case that is not handled, or any lookup that fails, leaves it empty. The
 * archetype and set lookups are found once in start.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.ui.ugui.tooltips;
using phoenix.commerce.renderers;
using phoenix.data.rewards;
using phoenix.data.rewards.components;
using phoenix.data.sets;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament.subscribers
{
	[RequireComponent(typeof(StringTooltipSource))]
	public class TournamentPrizeTooltipSource : Subscriber<SingleRewardData>
	{
		/// <summary>
		/// Incremented on every model change.
		/// </summary>
		private ulong version;
		private Archetypes archetypes;
		private SetFiltersProvider setFiltersProvider;
		private StringTooltipSource tooltip;

		protected override void start()
		{
			this.archetypes = Finder.FindOrThrow<Archetypes>();
			this.setFiltersProvider = Finder.FindOrThrow<SetFiltersProvider>();

			this.tooltip = this.GetComponent<StringTooltipSource>();
			// Starts empty, so no stale text shows before the first model arrives.
			this.tooltip.TooltipString = string.Empty;
		}

		protected override void modelChanged()
		{
			base.modelChanged();

			this.version++;
			this.tooltip.TooltipString = string.Empty;

			if (this.model == null)
			{
				return;
			}

			// The three casts are tested in this order and only the first non-null one is used.
			ArchetypeReward archetypeReward = this.model.Reward as ArchetypeReward;
			BinReward binReward = this.model.Reward as BinReward;
			PhoenixCurrencyReward currencyReward = this.model.Reward as PhoenixCurrencyReward;

			if (archetypeReward != null)
			{
				// Only the first archetype in the reward is described; a reward with no entries
				// gets no tooltip.
				if (archetypeReward.Rewards.Count == 0)
				{
					return;
				}

				ArchetypeComponent archetypeComponent;
				if (!this.archetypes.All.TryGetValue(archetypeReward.Rewards[0], out archetypeComponent))
				{
					return;
				}

				ProductData productData = archetypeComponent.TryGetOne<ProductData>();

				// Only archetypes whose product data is a pack get a tooltip; any other product
				// type, or missing product data, leaves it empty.
				if (productData == null ||
				    productData.ProductType != ProductTypes.Packs)
				{
					return;
				}

				Set set;
				// The set's name comes from the product's SetNumber; if no set matches, the
				// tooltip stays empty.
				if (!this.setFiltersProvider.GetSetFromSetNumber(productData.SetNumber, out set))
				{
					return;
				}

				this.tooltip.TooltipString = string.Format(L.LT("tournament.tooltip.pack"), L.LT(set.Name));
			}
			else if (binReward != null)
			{
				// The first format argument is the premium or non-premium label, chosen by
				// ForcedPremium; the second is the rarity label.
				this.tooltip.TooltipString = string.Format(L.LT("tournament.tooltip.random_card"),
					binReward.ForcedPremium ? L.LT("deckbuilder.filter.premium") : L.LT("deckbuilder.filter.nonpremium"),
					L.LT(TournamentPrizeTooltipSource.getRarityLocKey(binReward.Rarity)));
			}
			else if (currencyReward != null)
			{
				// Only draft tickets have tooltip text. Every other currency logs a warning and
				// keeps the empty tooltip.
				switch (currencyReward.rewardCurrency)
				{
					case commerce.CurrencyTypes.PhoenixDraftTicket:
						this.tooltip.TooltipString = string.Format(L.LT("event.info.FreeDraft"), new object[0]);
						break;
					default:
						UnityEngine.Debug.LogWarningFormat("No tournament prize tooltip logic for currency type {0}.", currencyReward.rewardCurrency);
						break;
				}
			}
		}

		/// <summary>
		/// Maps a rarity to its filter label key, with Legendary using the epic key. Any other
		/// value gives an empty string, which is then passed to L.LT.
		/// </summary>
		private static string getRarityLocKey(Rarities rarity)
		{
			switch (rarity)
			{
				case Rarities.Common:
					return "deckbuilder.filter.rarity.common";
				case Rarities.Uncommon:
					return "deckbuilder.filter.rarity.uncommon";
				case Rarities.Rare:
					return "deckbuilder.filter.rarity.rare";
				case Rarities.Legendary:
					return "deckbuilder.filter.rarity.epic";
				default:
					return string.Empty;
			}
		}
	}
}
