/*
 * Produces the collection panel's card data. Each archetype stack from the underlying list is kept
 * only if every filter given at construction matches its archetype, and the compositions of the
 * kept stacks are returned.
 */
using System.Collections.Generic;
using deckeditor;
using deckeditor.data;
using solnerex.core.data.composition;
using phoenix.deckEditor;
using phoenix.deckeditor.data;
using phoenix.DeckEditor;
using phoenix.DeckEditor.composition.components;

namespace phoenix.DeckEditor.composition.components
{
    /// <summary>
    /// Component that contains filtered card data for the collection panel.
    /// </summary>
    public class CollectionCards : DeckEditList
    {
        private readonly List<DeckEditFilterData> filters;

        private readonly IList<DataComposition> data;

        /// <summary>
        /// Initializes a new instance of the <see cref="phoenix.DeckEditor.composition.components.CollectionCards"/> class.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="filters">Filters.</param>
        public CollectionCards(ICardSource source, params DeckEditFilterData[] filters)
            : base(source)
        {
            // The filters are copied into a new list, so later changes to the passed array do not
            // affect this component.
            this.filters = new List<DeckEditFilterData>(filters);
            data = new List<DataComposition>();
        }

        public IList<DataComposition> GetData()
        {
            // The same list instance is cleared and refilled on each call, so a list returned
            // earlier changes as well.
            data.Clear();

            foreach (var archetypeStack in Items) {
                bool passed = true;
                foreach(var filter in filters) {
                    // Checking stops at the first filter that fails; with no filters, every stack
                    // passes.
                    if (!filter.Matches(archetypeStack.Archetype)) {
                        passed = false;
                        break;
                    }
                }

                if (passed) {
                    data.Add(archetypeStack.Composition);
                }
            }

            return data;
        }
    }
}
