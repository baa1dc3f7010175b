/*
 * Adds one card from the bound stack. In the deck edit scene, GetIDToAdd picks the card ID from
 * the remaining counts, and the card moves to the deck or the sideboard depending on the current
 * source. Without a deck edit scene but with a draft mode provider, the move happens only when the
 * advanced deck builder is not disabled. If neither is found, it throws.
 */
using phoenix.deckEditor;
using deckeditor.data;
using solnerex.core;
using solnerex.core.archetypes;
using phoenix.data.draft;
using UnityEngine;
using solnerex.core.data.composition;

namespace phoenix.DeckEditor.render
{
    class AddToStack : Subscriber<ArchetypeStack>
    {
        public void AddOne()
        {
            DeckEditScene scene;
            DraftModeProvider draftModeProvider = null;

            if (Finder.TryFind(out scene))
            {
                var source = scene.Model.Composition.GetOne<DeckAndSideboardCards>().ArchetypeSource;
                var id = model.GetIDToAdd(scene.Model.RemainingStacks.Counts);
                switch (source)
                {
                    case ArchetypeSourceData.Sources.Deck:
                        scene.Model.MoveToDeck(id);
                        break;
                    case ArchetypeSourceData.Sources.Sideboard:
                        scene.Model.MoveToSideboard(id);
                        break;
                    // Any other source, such as Collection, is only logged.
                    default:
                        Debug.LogError("Not moving card for source " + source);
                        break;
                }
            }
            else if (Finder.TryFind(out draftModeProvider))
            {
                if (!phoenix.preferences.Prefs.Instance.DisableAdvancedDeckBuilder.Get().Get())
                {
                    // In draft, the ID is chosen from the Collection stack's counts.
                    ArchetypeID id = model.GetIDToAdd(draftModeProvider.DraftData.GetStack(ArchetypeSourceData.Sources.Collection).Counts);
                    // The opposite of the active source is passed as the second argument and the
                    // active source as the third; for example, with Deck active, Sideboard and
                    // then Deck are passed.
                    var source = draftModeProvider.DraftData.ActiveSource == ArchetypeSourceData.Sources.Deck ? ArchetypeSourceData.Sources.Sideboard : ArchetypeSourceData.Sources.Deck;
                    draftModeProvider.MoveItem(id, source, draftModeProvider.DraftData.ActiveSource);
                }
            }
            else
            {
                throw new System.NullReferenceException("Could not find DataComposition with source data.");
            }
        }
    }
}
