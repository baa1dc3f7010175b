/*
 * Deck rule that fails for each card whose copies exceed maxInstances unless it is ignored. The
 * count includes the card's premium or non-premium counterpart. Cards not found in Archetypes are
 * logged and skipped without failing.
 */
using System;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.ids;
using phoenix.attributes;
using phoenix.data.Cards;
using UnityEngine;

namespace phoenix.data.deck.validation
{
	public class InstanceRule : IDeckRule
	{
		private const string ERROR_KEY = "validation.errors.tooManyInstancedCards";

		public static int errorCode = 5;

		private readonly int maxInstances;

		private readonly ICollection<ArchetypeID> ignoredCards;

		public InstanceRule(int maxInstances, ICollection<ArchetypeID> ignoredCards)
		{
			this.maxInstances = maxInstances;
			this.ignoredCards = ignoredCards;
		}

		public bool Validate(IDictionary<ArchetypeID, int> counts, List<ValidationError> failures)
		{
			bool result = true;
			Archetypes archetypes = Archetypes.Find();
			foreach (KeyValuePair<ArchetypeID, int> count in counts)
			{
				if (!archetypes.All.TryGetValue(count.Key, out var archetype))
				{
					Debug.LogWarningFormat("Trying to validate ArchetypeID {0} which is not a valid Archetype!", count.Key);
					continue;
				}
				int total = count.Value;
				if (archetype.TryGetOne<CardTypeData>(out var cardData))
				{
					// A non-premium card pairs with its PremiumID; a premium card pairs with its
					// Parent. With maxInstances 3, two plain and two premium copies give each a
					// total of 4, so both are reported.
					ArchetypeID archetypeID = ((!cardData.IsPremium) ? archetype.GetAttribute<ArchetypeID>(PhoenixAttributes.PremiumID).Value : new ArchetypeID((Guid)archetype.GetAttribute<WrappedID>(PhoenixAttributes.Parent).Value));
					if (archetypeID != null && counts.TryGetValue(archetypeID, out var pairedCount))
					{
						total += pairedCount;
					}
				}
				// ignoredCards is checked against this card's own ID only, not its pair.
				if (total > maxInstances && !ignoredCards.Contains(count.Key))
				{
					result = false;
					failures.Add(new ValidationError(errorCode, ERROR_KEY, 1, archetype.GetOne<NameLookup>().Name, total, maxInstances));
				}
			}
			return result;
		}
	}
}
