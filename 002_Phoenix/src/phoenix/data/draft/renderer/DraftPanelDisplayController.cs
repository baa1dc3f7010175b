/*
 * A primary click on this object flips the draft view between the Deck and Draft sources. It swaps
 * the zones of the two drop zones, points the card area at the new source, stores it in the model
 * and relabels the deck name. The listener is added in start and removed in onDestroy.
 */
using solnerex.core.data.binding;
using solnerex.core.events;
using solnerex.core.input.click;
using phoenix.data.deckbuilder;
using phoenix.data.events;
using phoenix.data.renderer;

namespace phoenix.data.draft.renderer
{
    public sealed class DraftPanelDisplayController : VersionedSubscriber<DraftData>
    {
        public DeckEditDropZone CurrentDropZone;
        public DeckEditDropZone AlternateDropZone;
        public DraftCardArea cardArea;
        public FreeTypePluginTextArea CurrentViewedDeckName;

        protected override void start()
        {
            transform.AddListener<ClickedEvent>(new SOLNEREXEvent.Handler<ClickedEvent>(clicked));
            CurrentViewedDeckName.Text = L.LT("deckbuilder.viewmode.sidedeck.label");
        }

        protected override void onDestroy()
        {
            transform.RemoveListener<ClickedEvent>(new SOLNEREXEvent.Handler<ClickedEvent>(clicked));
        }

        private void clicked(ClickedEvent evt)
        {
            if (ClickUtil.IsPrimaryPress(evt))
            {
                // Toggle: Deck becomes Draft, and Draft or any other source becomes Deck.
                ArchetypeSourceData.Sources nextsource = (model.ActiveSource == ArchetypeSourceData.Sources.Deck) ? ArchetypeSourceData.Sources.Draft : ArchetypeSourceData.Sources.Deck;
                // The two drop zones always hold opposite zones: Deck gives DRAFT_DECK and
                // SIDEBOARD, Draft gives SIDEBOARD and DRAFT_DECK.
                CurrentDropZone.CurrentZone = (nextsource == ArchetypeSourceData.Sources.Deck) ? DeckEditDropZone.DropZone.DRAFT_DECK : DeckEditDropZone.DropZone.SIDEBOARD;
                AlternateDropZone.CurrentZone = (nextsource == ArchetypeSourceData.Sources.Deck) ? DeckEditDropZone.DropZone.SIDEBOARD : DeckEditDropZone.DropZone.DRAFT_DECK;
                cardArea.Area = nextsource;
                model.ActiveSource = nextsource;
                // Same mapping as start, where the Deck source is paired with the sidedeck label.
                CurrentViewedDeckName.Text = (nextsource == ArchetypeSourceData.Sources.Deck) ? L.LT("deckbuilder.viewmode.sidedeck.label") : L.LT("deckbuilder.viewmode.maindeck.label");

            }
        }

        protected override void dirtyUpdate()
        {
        }
    }
}
