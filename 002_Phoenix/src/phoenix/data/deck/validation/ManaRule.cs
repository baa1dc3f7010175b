/*
 * Deck rule that requires mana cards to make up between minRatio and maxRatio of all known cards
 * in the counts, both bounds inclusive.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using phoenix.data.Cards;

namespace phoenix.data.deck.validation
{
	public class ManaRule : IDeckRule
	{
		private const string NOT_ENOUGH_ERROR = "validation.errors.notEnoughMana";

		private const string TOO_MUCH_ERROR = "validation.errors.tooMuchMana";

		public static int errorCode = 6;

		private readonly float minRatio;

		private readonly float maxRatio;

		public ManaRule(float minRatio, float maxRatio)
		{
			this.minRatio = minRatio;
			this.maxRatio = maxRatio;
		}

		public bool Validate(IDictionary<ArchetypeID, int> counts, List<ValidationError> failures)
		{
			int manaCount = 0;
			int totalCount = 0;
			Archetypes archetypes = Archetypes.Find();
			foreach (KeyValuePair<ArchetypeID, int> count in counts)
			{
				// IDs missing from Archetypes are left out of both counts.
				if (archetypes.All.TryGetValue(count.Key, out var archetype))
				{
					if (archetype.GetOne<CardTypeData>().IsMana)
					{
						manaCount += count.Value;
					}
					totalCount += count.Value;
				}
			}
			// An empty deck fails with the not-enough error. For example, 16 mana in 40 cards
			// gives 0.4, which passes a range of 0.35 to 0.45. A ratio above maxRatio uses the
			// too-much error.
			bool valid = totalCount > 0;
			string errorKey = NOT_ENOUGH_ERROR;
			if (valid)
			{
				float ratio = (float)manaCount / (float)totalCount;
				valid = ratio >= minRatio && ratio <= maxRatio;
				if (ratio > maxRatio)
				{
					errorKey = TOO_MUCH_ERROR;
				}
			}
			if (!valid)
			{
				failures.Add(new ValidationError(errorCode, errorKey, 1, manaCount, totalCount, minRatio, maxRatio));
			}
			return valid;
		}
	}
}
