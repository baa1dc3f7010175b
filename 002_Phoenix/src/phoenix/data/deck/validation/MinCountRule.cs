/*
 * Sums every count in the given pile or deck and fails if the total is below minCount. On failure
 * it adds one tooFewCards error with the total and the limit as format values. An empty pile
 * totals zero and fails any positive minimum.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;

namespace phoenix.data.deck.validation
{
    public class MinCountRule : IDeckRule
    {
        public static int errorCode = 4;
        private const string ERROR_KEY = "validation.errors.tooFewCards";
        private readonly int minCount;


        public MinCountRule(int minCount)
        {
            this.minCount = minCount;
        }
        public bool Validate(IDictionary<ArchetypeID, int> counts, List<ValidationError> failures)
        {
            int curCount = 0;
            foreach (var kvp in counts)
            {
                curCount += kvp.Value;
            }
            bool passed = curCount >= minCount;
            if (!passed)
            {
                failures.Add(new ValidationError(errorCode, ERROR_KEY, 1, curCount, minCount));
            }
            return passed;
        }
    }
}
