/*
 * Turns pointer input on the draft screen into picks, moves and zooms on the shared
 * DraftModeProvider. A drag that starts on a Collection area in Draft mode runs a DraftBeginDrag
 * command and a coroutine that waits for release plus two frames, then picks the card if it lands
 * on a DeckEditDropZone. A primary click on a Collection card picks it, and a flag holds off
 * further picks until the Collection area's version changes; on other areas a primary click swaps
 * the card between deck and sideboard. Other clicks, and long presses on mobile, show the card in
 * the zoom view.
 */
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.input;
using solnerex.core.input.click;
using solnerex.core.input.drag;
using solnerex.core.input.transforms;
using System.Collections;
using phoenix.cards;
using phoenix.deckEditor;
using UnityEngine.EventSystems;
using phoenix.DeckEditor;
using solnerex.core.commands;
using solnerex.core;
using solnerex.core.layout.itemlist;
using phoenix.UI.itemlist;
using phoenix.data.context;
using phoenix.data.draft;
using phoenix.DeckEditor.dialogs;
using phoenix.data.draft.renderer;
using phoenix.enums;
using phoenix.UI;
using phoenix.data;
using phoenix.preferences;
using solnerex.core.settings.serverSettings;
using phoenix.data.DeckEditor;

namespace phoenix.draft.data
{
    public class DraftMouseHandler : CardSelectMouseHandler
    {
        /// <summary>
        /// Serialized zoom view; the override below hands this same instance to the base handler,
        /// and the non-primary click path uses it directly.
        /// </summary>
        [UnityEngine.SerializeField] ZoomedCardController ZoomedCard;
        
        protected override ZoomedCardController zoomController
        {
            get { return ZoomedCard; }
        }

        /// <summary>
        /// Looked up once in start; every pick and move in this handler goes through it.
        /// </summary>
        DraftModeProvider draftProvider;
        
        /// <summary>
        /// Sound name played after each pick, successful drop or deck/sideboard move.
        /// </summary>
        [UnityEngine.SerializeField]
        string selectSound = "Deckbuilder_DropTile";

        protected override void start()
        {
            base.start();
            Finder.TryFind(out draftProvider);
        }
		
        protected override void handleDragStart(DragStartedEvent evt)
        {
            base.handleDragStart(evt);
            InputHit? hit = evt.Press.Down.Hit;
            if (hit != null)
            {
                // Only a press that has moved along some axis counts as a card drag; the object is
                // recorded even when the area check below fails.
                if (movedVertically(evt.Press) || movedHorizontally(evt.Press))
                {   
                    // While draggingObject is set, tryZoomDraftCardOnMobile refuses to zoom;
                    // endDrag clears it again.
                    draggingObject = GameObjectUtil.GetComponentInVisualAncestry<SubscriptionProvider>(hit.Value.Transforms).gameObject;
                    DraftCardArea collArea = GameObjectUtil.GetComponentInVisualAncestry<DraftCardArea>(hit.Value.Transforms);
                    // Drags only start picks in Draft mode and only from the Collection area; deck
                    // and sideboard cards are not dragged here.
                    if(data.GetOne<GameModeData>().Mode == GameModes.Draft && collArea != null && collArea.Area == ArchetypeSourceData.Sources.Collection)
                    {
                        executor.Execute(new DraftBeginDrag(data,evt.Press));
                        StartCoroutine(dragCard(evt.Press));
                    }
                }
            }
        }
		
        private void endDrag(Press press)
        {
            // Only reached after dragCard has seen press.Up become non-null, so reading Up.Value
            // is valid; a release over nothing skips the pick.
            if (press.Up.Value.Hit != null)
            {
                
                InputSample sample = InputUtil.GetSample(press.Current.Position);
                
                // The card comes from what was under the pointer at press-down, the card picked
                // up, not whatever lies under the release point.
                SubscriptionProvider draggingObjProvider =
                    GameObjectUtil.GetComponentInVisualAncestry<SubscriptionProvider>(press.Down.Hit.Value.Transforms);
                var card = draggingObjProvider.Data.GetOne<ArchetypeComponent>();
                
                // The drop target is resolved from a fresh sample at the current pointer position;
                // any DeckEditDropZone under it accepts the card.
                DeckEditDropZone deckArea = GameObjectUtil.GetInterfaceFromSample<DeckEditDropZone>(sample);

                if (deckArea != null)
                {
                    // The card goes into DraftData.ActiveSource, the area last chosen through
                    // DraftCardArea.SetTo, which need not be the deck.
                    draftProvider.SelectItem(card.ArchetypeID, draftProvider.DraftData.ActiveSource);
                    AudioController.Play(selectSound,transform);
                }
            }

            // Cleared on every release, dropped or not, which re-enables mobile long-press zoom.
            draggingObject = null;
        }
		
        protected override void handleClick(ClickedEvent evt)
        {
            SubscriptionProvider itemProvider = 
                GameObjectUtil.GetComponentInVisualAncestry<SubscriptionProvider>(evt.Press.Down.Hit.Value.Transforms);
            if (itemProvider != null && itemProvider.Data != null)
            {
                ArchetypeComponent card;
                // Items may carry the card directly or wrap it in an ArchetypeStack, as Collection
                // entries built from stacks do; card stays null when neither is present.
                if (!itemProvider.Data.TryGetOne(out card))
                {
                    ArchetypeStack stack;
                    if (itemProvider.Data.TryGetOne(out stack))
                    {
                        card = stack.Archetype;
                    }
                }
                if(card != null)
                {
                    DraftCardArea area = GameObjectUtil.GetComponentInVisualAncestry<DraftCardArea>(evt.Press.Down.Hit.Value.Transforms);
                    if (area != null)
                    {
                        if (ClickUtil.IsPrimaryPress(evt))
                        {
                            if (area.Area == ArchetypeSourceData.Sources.Collection)
                            {
                                // Ignores further Collection clicks until the previous pick has
                                // refreshed the Collection area, so a quick double click cannot
                                // pick twice.
                                if (!waitingOnSelectedCard)
                                {
                                    waitingOnSelectedCard = true;
                                    // Chained steps: pick, then wait for the Collection area's
                                    // version to change, then release the guard. If that version
                                    // never changes, the guard stays set and Collection clicks
                                    // stay ignored.
                                    var cmd = new AtomicAction(() =>
                                        {
                                            draftProvider.SelectItem(card.ArchetypeID, draftProvider.DraftData.ActiveSource);
                                        })
                                        .Then(waitForCollectionAreaUpdate())
                                        .Then(() =>
                                            {
                                                waitingOnSelectedCard = false;
                                            });                           
                                    CommandUtil.Execute(cmd);

                                    AudioController.Play(selectSound, transform);
                                }
                            }
                            else  // click on deck or sideboard cards in draft mode
                            {
                                var inDraftMode = data.GetOne<GameModeData>().Mode == GameModes.Draft;
                                // Click-to-move is off when the advanced deck builder preference
                                // is set to disabled.
                                var notDisabledFromPrefs = !Prefs.Instance.DisableAdvancedDeckBuilder.Get().Get();
                                if (inDraftMode && notDisabledFromPrefs)
                                {
                                    // The opposite of the active area: an active Deck sends the
                                    // card to Sideboard, while Sideboard or any other active area
                                    // sends it to Deck.
                                    ArchetypeSourceData.Sources target = 
                                        draftProvider.DraftData.ActiveSource == ArchetypeSourceData.Sources.Deck
                                            ? ArchetypeSourceData.Sources.Sideboard
                                            : ArchetypeSourceData.Sources.Deck;

                                    // Move cards in draft mode by clicking
                                    draftProvider.MoveItem(card.ArchetypeID, target, draftProvider.DraftData.ActiveSource);

                                    AudioController.Play(selectSound, transform);
                                }
                            }
                        }
                        else
                        {
                            // A non-primary press on a card in a draft area only opens the zoom
                            // view and changes no data.
                            ZoomedCard.SetCard(card.Composition);
                        }
                    }
                }
            }
        }

        protected override void handleLongClickStarted(solnerex.core.input.click.LongPressStartedEvent evt)
        {
            // Long-press zoom applies only on mobile; elsewhere this override does nothing.
            if (phoenix.platform.PhoenixPlatformUtil.CurrentPlatformIsMobile)
            {
                tryZoomDraftCardOnMobile(evt);
            }
        }

        private void tryZoomDraftCardOnMobile(TransformPressEvent evt)
        {
            SubscriptionProvider itemProvider = GameObjectUtil.GetComponentInVisualAncestry<SubscriptionProvider>(evt.Press.Down.Hit.Value.Transforms);
            // Skips the zoom while a drag is in progress (draggingObject set) and when the first
            // hit transform is gone.
            if (itemProvider != null
                && itemProvider.Data != null
                && draggingObject == null
                && evt.Press.Down.Hit.Value.Transforms[0] != null)
            {
                // TryGetOne yields null when the data holds no PhoenixArchetype, which skips the
                // zoom.
                PhoenixArchetype card = itemProvider.Data.TryGetOne<PhoenixArchetype>();
                if (card != null)
                {
                    this.zoomController.SetCard(itemProvider.Data.GetOne<PhoenixArchetype>());
                }
            }
        }
		
        private IEnumerator dragCard(Press press)
        {
            // Polls once per frame until the press has a release sample.
            while (press.Up == null)
            {
                yield return null;
            }
            yield return null; // Ensures that all cards are revealed before dropping onto them
            yield return null; // Ensures that all cards are revealed before dropping onto them
            endDrag(press);
        }

        private bool waitingOnSelectedCard = false;

        /// <summary>
        /// Snapshots the Collection area's version and yields each frame until it differs, so the
        /// calling chain resumes only after that area has been refreshed.
        /// </summary>
        private IEnumerator waitForCollectionAreaUpdate()
        {
            ulong version = draftProvider.DraftData.GetAreaVersion(ArchetypeSourceData.Sources.Collection);
            ulong cachedVersion = version;

            while (draftProvider.DraftData.GetAreaVersion(ArchetypeSourceData.Sources.Collection) == cachedVersion)
            {
                yield return null;
            }
        }
    }
}
