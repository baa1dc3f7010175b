/*
 * Checks a deck, given as pile names mapped to archetype counts, against two rule sets. Deck-wide
 * rules run once on all piles except "AvatarPile" summed together. Pile rules run on the pile with
 * the matching name. Each rule runs even after another fails, so the list gathers every failure;
 * the result is true only if all rules passed.
 */
using System;
using System.Collections.Generic;
using solnerex.core.archetypes;

namespace phoenix.data.deck.validation
{
    public class DeckValidator
    {
        /// <summary>
        /// One list shared by all instances for the overload that throws errors away; it is cleared
        /// after each use.
        /// </summary>
        private static readonly List<ValidationError> emptyErrors = new List<ValidationError>();
        /// <summary>
        /// Used for any missing pile so rules see zero cards; it is shared, so a rule that changed
        /// it would affect later calls.
        /// </summary>
        private static readonly Dictionary<ArchetypeID, int> emptyPile = new Dictionary<ArchetypeID, int>();
        private readonly IDeckRule[] deckRules;
        private readonly Dictionary<string, IDeckRule[]> pileRules;

        public DeckValidator(IDeckRule[] deckRules, Dictionary<string, IDeckRule[]> pileRules)
        {
            this.deckRules = deckRules;
            this.pileRules = pileRules;
        }

        public bool Validate(IDictionary<string, IDictionary<ArchetypeID, int>> deck, out List<ValidationError> errors)
        {
            errors = new List<ValidationError>();
            return Validate(deck, errors);
        }

        public bool Validate(IDictionary<string, IDictionary<ArchetypeID, int>> deck)
        {
            var returnValue = Validate(deck, emptyErrors);
            emptyErrors.Clear();
            return returnValue;
        }

        public bool Validate(IDictionary<string, IDictionary<ArchetypeID, int>> deck, List<ValidationError> validationErrors)
        {
            if (deck == null)
            {
                throw new ArgumentNullException("deck");
            }
            if (validationErrors == null)
            {
                throw new ArgumentNullException("validationErrors");
            }


            var collapsedDecks = CollapseDeck(deck);
            var allPassedValidation = true;
            foreach (var rule in deckRules)
            {
                // &= rather than && keeps later rules running after a failure, so every error is
                // reported.
                allPassedValidation &= rule.Validate(collapsedDecks, validationErrors);
            }

            foreach (var pileRuleKVP in pileRules)
            {
                IDictionary<ArchetypeID, int> pile;
                deck.TryGetValue(pileRuleKVP.Key, out pile);
                // A missing or null pile is checked as empty, so a deck with no "GeneralPile"
                // still fails a MinCountRule on it.
                if (pile == null)
                {
                    pile = emptyPile;
                }
                foreach (var rule in pileRuleKVP.Value)
                {
                    allPassedValidation &= rule.Validate(pile, validationErrors);
                }
            }

            return allPassedValidation;
        }

        /// <summary>
        /// Sums counts per archetype across piles: 2 copies in GeneralPile and 1 in SideboardPile
        /// give 3. AvatarPile is left out.
        /// </summary>
        public static IDictionary<ArchetypeID, int> CollapseDeck(IDictionary<string, IDictionary<ArchetypeID, int>> deck)
        {
            var collapsedDecks = new Dictionary<ArchetypeID, int>();

            foreach (var keyValuePair in deck)
            {
                if (keyValuePair.Key == "AvatarPile") //excluding avatar from rules
                {
                    continue;
                }
                foreach (var valuePair in keyValuePair.Value)
                {
                    int curVal;
                    collapsedDecks.TryGetValue(valuePair.Key, out curVal);
                    collapsedDecks[valuePair.Key] = curVal + valuePair.Value;
                }
            }

            return collapsedDecks;
        }
    }
}
