/*
 * Filters cards by free-text search. The query is split into tokens lazily, the tokens are cached
 * against the component version, and each card is matched with an archetype search built on the
 * localizer.
 */
using System.Collections.Generic;
using solnerex.core.archetypes.dataComponents;
using phoenix.data;

namespace deckeditor.data
{
    public class TextSearchFilterData : DeckEditFilterData
    {
        private string _SearchQuery;
        /// <summary>
        /// Holds the version the token list was last built for; when it differs from Version, the
        /// tokens are rebuilt.
        /// </summary>
        private ulong cachedSearchTokens;
        private readonly List<string> searchTokens = new List<string>();
        private phoenix.PhoenixArchetypeSearch searchData = new phoenix.PhoenixArchetypeSearch(L.Localizer);

        public string SearchQuery
        {
            get { return _SearchQuery; }
            set
            {
                // Only a real change marks the component dirty, and the new version in turn
                // invalidates the cached tokens.
                if (_SearchQuery != value)
                {
                    _SearchQuery = value;
                    markDirty();
                }
            }
        }

        private void updateSearchTokens()
        {
            if (cachedSearchTokens != Version)
            {
                cachedSearchTokens = Version;
                searchTokens.Clear();
                if (!string.IsNullOrEmpty(_SearchQuery))
                {
                    searchTokens.AddRange(ArchetypeSearchData.SplitSearch(_SearchQuery));
                }
            }
        }

        public override bool FilteringActive
        {
            get { return !string.IsNullOrEmpty(SearchQuery); }
        }

        public override bool Matches(PhoenixCardArchetype card)
        {
            updateSearchTokens();
            // A null or empty query matches every card without consulting the search.
            return string.IsNullOrEmpty(_SearchQuery) || searchData.Matches(searchTokens, card);
        }

        public override void Reset()
        {
            // Reset writes the field directly and marks dirty, so FilteringActive turns false and
            // the tokens rebuild as empty.
            this._SearchQuery = string.Empty;
            markDirty();
        }
    }
}
