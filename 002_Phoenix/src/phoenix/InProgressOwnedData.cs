/*
 * A deck rule that lets the ownership check be switched off. While the shared OwnershipData shows
 * unowned cards, every deck passes; otherwise it returns OwnedRule's result over the owned counts,
 * with the given cards ignored.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;
using phoenix.data.deck.validation;
using phoenix.deckEditor;
using deckeditor.data;
using solnerex.core.collection;

namespace phoenix
{
    public class InProgressOwnedData : IDeckRule
    {
        private readonly OwnedRule ownedRule;
        private readonly OwnershipData ownershipData;
        public InProgressOwnedData(IDictionary<ArchetypeID, CardCount> ownedCounts, HashSet<ArchetypeID> ignoredCards, OwnershipData ownershipData)
        {
            ownedRule = new OwnedRule(ownedCounts, ignoredCards);
            this.ownershipData = ownershipData;
        }

        public bool Validate(IDictionary<ArchetypeID, int> counts, List<ValidationError> failures)
        {
            // Because || short-circuits, OwnedRule adds no errors while unowned cards are shown.
            return ownershipData.DoShowUnowned || ownedRule.Validate(counts, failures);
        }
    }
}
