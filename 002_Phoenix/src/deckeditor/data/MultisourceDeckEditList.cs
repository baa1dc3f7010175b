using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using phoenix.data;
using phoenix.deckEditor;

namespace deckeditor.data
{
    /// The stacks of several piles (deck, sideboard...) as one list, each pile still reachable by its source.
    public abstract class MultisourceDeckEditList : VersionedDataComponent
    {
        protected readonly List<ICardSource> sources;

        protected MultisourceDeckEditList(List<ICardSource> sources)
        {
            this.sources = sources;
        }

        private ArchetypeSourceData.Sources archetypeSource = ArchetypeSourceData.Sources.Deck;

        /// The pile the editor's list shows now (the deck or the sideboard).
        public ArchetypeSourceData.Sources ArchetypeSource
        {
            get { return archetypeSource; }
            set
            {
                if (archetypeSource != value)
                {
                    archetypeSource = value;
                    markDirty();
                }
            }
        }

        /// <summary>
        /// Joins the stacks of every source with that pile, in list order, into a new list on each
        /// call.
        /// </summary>
        public List<ArchetypeStack> GetSourceItems(ArchetypeSourceData.Sources source)
        {
            return sources.Where(x => x.ArchetypeSource == source).SelectMany(x => x.Items).ToList();
        }

        /// The stacks of the pile the list shows now.
        public List<ArchetypeStack> Items
        {
            get { return GetSourceItems(ArchetypeSource); }
        }

        /// How many cards the pile holds.
        public int SingleSourceItemCount(ArchetypeSourceData.Sources source)
        {
            // Sums the stack sizes, so this counts copies rather than stacks.
            return GetSourceItems(source).Sum(x => x.Count);
        }

        /// How many of the pile's stacks are not power cards.
        public int SingleSourceNonManaItemCount(ArchetypeSourceData.Sources source)
        {
            return GetSourceItems(source).Count(x => x.Archetype.CardTypeData.CardType != phoenix.enums.CardTypes.Power);
        }

        public List<ArchetypeStack> AllSourceItems
        {
            get { return sources.SelectMany(x => x.Items).ToList(); }
        }

        /// <summary>
        /// Sums the stack and count versions of every source, so a change in any pile changes this
        /// list's version.
        /// </summary>
        public override ulong Version
        {
            get { return base.Version + sources.Aggregate(0UL, (v, x) => v + x.StackVersion + x.CountsVersion); }
        }
    }
}
