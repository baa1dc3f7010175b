using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;

namespace solnerex.core.archetypes.dataComponents
{
    /// The words a card is found by in the text search: each search word must begin one of them.
    public abstract class ArchetypeSearchData : DataComponent
    {
        private static readonly char[] separators = { ' ', '\t', '\r', '\n', ',', '.', ';', ':', '!', '?', '(', ')', '"' };

        private List<string> tokens = new List<string>();

        public static IEnumerable<string> SplitSearch(string text)
        {
            return text.ToLowerInvariant().Split(separators, StringSplitOptions.RemoveEmptyEntries);
        }

        protected virtual void attaching(DataComposition composition)
        {
        }

        protected void clearTokens()
        {
            tokens.Clear();
        }

        protected void addTokens(string text)
        {
            if (!string.IsNullOrEmpty(text)) tokens.AddRange(SplitSearch(text));
        }

        protected void addTokens(IEnumerable<string> words)
        {
            tokens.AddRange(words.Select(word => word.ToLowerInvariant()));
        }

        public virtual bool Matches(IEnumerable<string> search)
        {
            return search.All(searchToken => tokens.Any(token => tokenMatch(token, searchToken.ToLowerInvariant())));
        }

        protected virtual bool tokenMatch(string token, string searchToken)
        {
            return token.StartsWith(searchToken, StringComparison.Ordinal);
        }

        /// Matches the card by its own search data: a copy of this one, added to the card on its first search.
        public bool Matches(IEnumerable<string> search, DataComponent card)
        {
            var data = card.TryGetOne<ArchetypeSearchData>();
            if (data == null)
            {
                data = (ArchetypeSearchData)Clone();
                data.tokens = new List<string>();
                card.Add(data);
                data.attaching(data.Composition);
            }
            return data.Matches(search);
        }
    }
}
