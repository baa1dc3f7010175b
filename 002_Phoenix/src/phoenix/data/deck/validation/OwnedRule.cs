/*
 * Deck rule that fails for each card used more times than the player owns, skipping IDs in
 * ignoredCards.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.data.composition;

namespace phoenix.data.deck.validation
{
	public class OwnedRule : IDeckRule
	{
		private const string ERROR_KEY = "validation.error.unownedCard";

		public static int errorCode = 1;

		private readonly IDictionary<ArchetypeID, CardCount> ownedCounts;

		private readonly HashSet<ArchetypeID> ignoredCards;

		public OwnedRule(IDictionary<ArchetypeID, CardCount> ownedCounts, HashSet<ArchetypeID> ignoredCards)
		{
			this.ownedCounts = ownedCounts;
			this.ignoredCards = ignoredCards;
		}

		public bool Validate(IDictionary<ArchetypeID, int> counts, List<ValidationError> failures)
		{
			bool result = true;
			Archetypes archetypes = Archetypes.Find();
			foreach (KeyValuePair<ArchetypeID, int> count in counts)
			{
				// A card absent from ownedCounts fails the same way as one with too few copies,
				// unless it is ignored.
				if (ownedCounts.TryGetValue(count.Key, out var owned) && owned.Total >= count.Value)
				{
					continue;
				}
				if (!ignoredCards.Contains(count.Key))
				{
					result = false;
					if (archetypes.All.TryGetValue(count.Key, out var archetype))
					{
						failures.Add(new ValidationError(errorCode, ERROR_KEY, 1, archetype.GetOne<NameLookup>().Name, owned.Total, count.Value));
					}
					else
					{
						// IDs unknown to Archetypes are still reported, with the raw ID in place
						// of a name.
						failures.Add(new ValidationError(errorCode, ERROR_KEY, 1, $"Unknown ArchetypeID {count.Key}", owned.Total, count.Value));
					}
				}
			}
			return result;
		}
	}
}
