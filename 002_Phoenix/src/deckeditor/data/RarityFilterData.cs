/*
 * Rarity filter matching. A card with no rarity never matches; with no rarities selected every
 * card that has one matches.
 */
using System;
using solnerex.core;
using phoenix.data;
using phoenix.enums;

namespace deckeditor.data {
    public sealed class RarityFilterData : EnumFilterData<Rarities> {

		/// <summary>
		/// Passes `RaritiesComparer.Default` to the base class for comparing rarity values.
		/// </summary>
		public RarityFilterData() : base(RaritiesComparer.Default) {}

		public override bool Matches(PhoenixCardArchetype card) {
			phoenix.data.Cards.CardTypeData cardTypeData = card.CardTypeData;
			return cardTypeData.Rarity.HasValue && (SelectedValues.Count == 0 || SelectedValues.Contains(cardTypeData.Rarity.Value));
		}
	}
}
