/*
 * Resets every DeckEditFilterData in the deck editor's composition, or in the collection view's
 * composition when no deck edit scene exists, yielding one frame after each filter.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix;
using phoenix.CardView;
using phoenix.DeckEditor.dialogs;
using deckeditor.data;

namespace phoenix.DeckEditor.commands
{
    /// <summary>
    /// Resets all the filters in the filter panel to their default values.
    /// </summary>
    public class ResetFiltersCommand : Command
    {
        protected override IEnumerator execute()
        {
            var editScene = Finder.TryFind<DeckEditScene>();
            // The fallback uses FindOrThrow, so a CollectionViewProvider must exist when there is
            // no deck edit scene.
            var data = editScene == null ? Finder.FindOrThrow<CollectionViewProvider>().GetComponent<SubscriptionProvider>().Data : editScene.Model.Composition;
            var filters = data.GetMany<DeckEditFilterData>();
            foreach (var filter in filters)
            {
                filter.Reset();
                yield return null;
            }
        }
    }
}
