/*
 * Checks that no card whose type is marked IsUnique appears more than maxUnique times, adding an
 * error with the card's name for each card over the limit. Each ID is looked up in the Archetypes
 * registry. The class does not implement IDeckRule, so it cannot be put in a DeckValidator rule
 * array as it is.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core;
using solnerex.core.localization;
using solnerex.core.data.composition;
using phoenix.data.Cards;

namespace phoenix.data.deck.validation
{
    public class UniqueRule
    {
        private const string ERROR_KEY = "validation.errors.tooManyUnique";
        public static int errorCode = 3;
        private readonly int maxUnique;

        public UniqueRule(int maxUnique)
        {
            this.maxUnique = maxUnique;
        }

        public bool Validate(IDictionary<ArchetypeID, int> counts, List<ValidationError> failures)
        {
            bool passed = true;

            var archetypes = Archetypes.Find();
            foreach (var kvp in counts)
            {
                var cardType = archetypes.All[kvp.Key].GetOne<CardTypeData>();
                // Every card over the limit is reported, not just the first: with maxUnique 1, two
                // copies of a unique card fail.
                if (cardType.IsUnique && kvp.Value > maxUnique)
                {
                    passed = false;
                    failures.Add(new ValidationError(errorCode, ERROR_KEY, 1, archetypes.All[kvp.Key].GetOne<NameLookup>().Name));
                }
            }
            return passed;
        }

    }


}
