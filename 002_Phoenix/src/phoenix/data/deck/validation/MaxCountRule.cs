/*
 * Sums every count in the given pile or deck and fails if the total is above maxCount. On failure
 * it adds one tooManyCards error with the total and the limit as format values. For a limit of 60,
 * 61 cards fail and 60 pass.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;

namespace phoenix.data.deck.validation
{
    public class MaxCountRule : IDeckRule
    {
        public static int errorCode = 2;
        private const string ERROR_KEY = "validation.errors.tooManyCards";
        private readonly int maxCount;


        public MaxCountRule(int maxCount)
        {
            this.maxCount = maxCount;
        }

        public bool Validate(IDictionary<ArchetypeID, int> counts, List<ValidationError> failures)
        {
            int curCount = 0;
            foreach (var kvp in counts)
            {
                curCount += kvp.Value;
            }
            bool passed = curCount <= maxCount;
            if (!passed)
            {
                failures.Add(new ValidationError(errorCode, ERROR_KEY, 1, curCount, maxCount));
            }
            return passed;
        }
    }
}
