using phoenix;
using phoenix.data;
using phoenix.deckEditor;
using phoenix.deckeditor.data;
using phoenix.DeckEditor.dialogs;
using phoenix.draft.data;
using phoenix.enums;
using phoenix.platform;
using phoenix.projects.phoenix.data.UI;
using deckeditor.data;
using UnityEngine;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.input;
using solnerex.core.input.click;
using solnerex.core.input.drag;
using solnerex.core.commands;

/// <summary>
/// Deck editor input. Drags move cards between the available area, the deck and the sideboard.
/// Primary clicks add a card to the targeted pile, and secondary clicks zoom.
/// </summary>
public class DeckEditorMouseHandler : CardSelectMouseHandler
{
    [SerializeField]
    private string dropSound = "Deckbuilder_DragTile";

    [SerializeField]
    private GameObject expandedView;

    [SerializeField]
    private AvailableCardArea collectionCardArea;

    private DeckEditScene scene;

    private CursorController cursorController;

    protected override void start()
    {
        base.start();
        scene = GetComponent<DeckEditScene>();
        cursorController = Finder.FindOrThrow<CursorController>();
    }

    protected override void handleDragStart(DragStartedEvent evt)
    {
        base.handleDragStart(evt);

        //We want to enable card dragging between stacks if this card is in a Deck, Sideboard, or Avatar list.
        bool enableCardDragging = false;

        //Check that the archetype type is something we want to be able to drag
        SubscriptionProvider archetypeProvider =
            evt.Press.Down.Hit.Value
            .Transforms
            .GetComponentInVisualAncestry<SubscriptionProvider>();

        // Always on, so stacks outside the deck and sideboard can drag in any direction.
        const bool ENABLED_VERTICAL_DRAG = true;

        ArchetypeSourceData sourceData;
        // No card drag starts while the expanded view is open, or when the hit carries no source
        // data.
        if (!expandedView.activeSelf
            && archetypeProvider != null
            && archetypeProvider.Data != null
            && archetypeProvider.Data.TryGetOne(out sourceData))
        {
            bool isFromDeckOrSideboard = sourceData.Source == ArchetypeSourceData.Sources.Deck
                || sourceData.Source == ArchetypeSourceData.Sources.Sideboard;

            // Main Deck and Sideboard stacks are not expanded. They have their own drop functionality.
            // We need to continue handling drag start to support drag and drop of cards from the
            // available card area to the bottom section
            if (!this.scene.Model.Composition.GetOne<DeckAndSideboardCards>().Expanded)
            {
                enableCardDragging = isFromDeckOrSideboard
                    ? movedHorizontally(evt.Press) // Only allow horizontal clicks on deck & sideboard
                    : ENABLED_VERTICAL_DRAG && (movedHorizontally(evt.Press) || movedVertically(evt.Press)); // Allow all other stacks to drag all directions

                // Once a PC is in a deck, we don't want the cursor to prevent them from seeing it.
                if (enableCardDragging)
                {
                    cursorController.StartDrag(null);

                    // We need to track this so we can pay attention to when it ends
                    this.draggingObject = archetypeProvider.gameObject;


                    archetypeStackBeginDrag(this.data, archetypeProvider.Data.GetOne<ArchetypeStack>(), evt.Press);
                }
            }
        }
    }

    /// <summary>
    /// Starts dragging a clone of stack. Avatar types and purchases never drag, and deck cards drag
    /// only while CanRemove is true. Throws on a null deck or press.
    /// </summary>
    private void archetypeStackBeginDrag(DataComposition deck, ArchetypeStack stack, Press press)
    {
        if (deck == null)
        {
            throw new System.ArgumentNullException("deck");
        }
        if (press == null)
        {
            throw new System.ArgumentNullException("press");
        }
        ArchetypeDragState archetypeDragState = deck.GetOne<ArchetypeDragState>();
        ArchetypeSourceData sourceData = stack.GetOne<ArchetypeSourceData>();

        // if avatar and IPs or Story then return
        bool isAvatarType = DeckbuilderUtil.IsAvatarType(stack.Archetype.CardTypeData.CardType);
        if (isAvatarType || sourceData.Source == ArchetypeSourceData.Sources.Purchase)
        {
            return;
        }
        // In all other cases, we should be able to drag something if we've gotten this far
        if (sourceData.Source == ArchetypeSourceData.Sources.Deck && !deck.GetOne<DeckAndSideboardCards>().CanRemove)
        {
            return;
        }
        // We need to detach the DiscoveredArchetypeComponent for updated counts from the stack.
        // We make a new stack because the UI feedback for the original stack (wherever it might be)
        // should show the proper counts, but we can't have two copies of the DiscoveredArchetypeComponent at once.
        ArchetypeStack clonedStack = stack.Composition.Clone().GetOne<ArchetypeStack>();
        switch (sourceData.Source)
        {
            case ArchetypeSourceData.Sources.Deck:
                archetypeDragState.StartDrag(ArchetypeDragState.DragStates.DraggingFromDeck, press, clonedStack);
                break;
            case ArchetypeSourceData.Sources.Collection:
            // Collection and draft cards both count as dragging from the available area.
            case ArchetypeSourceData.Sources.Draft:
                archetypeDragState.StartDrag(ArchetypeDragState.DragStates.DraggingFromAvailable, press, clonedStack);
                break;
            case ArchetypeSourceData.Sources.Sideboard:
                archetypeDragState.StartDrag(ArchetypeDragState.DragStates.DraggingFromSideboard, press, clonedStack);
                break;
            default:
                Debug.LogError("No switch for Source " + sourceData.Source);
                // An unknown source still starts a drag, in the Off state, after logging an error.
                archetypeDragState.StartDrag(ArchetypeDragState.DragStates.Off, press, clonedStack);
                break;
        }
    }


    protected override void handleDragEnd(DragEndedEvent evt)
    {
        base.handleDragEnd(evt);
        // Runs for every drag end, including drags that never began a card drag.
        cursorController.EndDrag();
        AudioController.Play(this.dropSound, this.transform);
    }

    protected override void handleClick(ClickedEvent evt)
    {
        // Like drag start, this requires that the press hit something.
        SubscriptionProvider archetypeProvider =
            evt.Press.Down.Hit.Value
                .Transforms
                .GetComponentInVisualAncestry<SubscriptionProvider>();


        if (archetypeProvider != null && archetypeProvider.Data != null)
        {
            GameObject topHitObj = evt.Press.Down.Hit.Value.Transforms[0].gameObject;

            ArchetypeStack stack;

            if (topHitObj != null && archetypeProvider.Data.TryGetOne(out stack))
            {
                ArchetypeSourceData sourceData = stack.GetOne<ArchetypeSourceData>();

                if (evt.IsPrimaryPress())
                {
                    // Main deck is unexpanded, and has special functionality for dropped cards.  For expanded decks, though, putting an archetype card onto its icon should have the same effect as dragging it there.
                    var source = this.data.GetOne<DeckAndSideboardCards>().ArchetypeSource;

                    // Only available cards can be clicked in, plus sideboard cards while
                    // sidedecking.
                    bool enableDropping = sourceData.Source == ArchetypeSourceData.Sources.Collection || sourceData.Source == ArchetypeSourceData.Sources.Draft;
                    enableDropping = enableDropping || (sourceData.Source == ArchetypeSourceData.Sources.Sideboard && DeckEditScene.Sidedecking);

                    if (enableDropping)
                    {
                        // A card can be added only if copies remain and the deck, with one more
                        // copy in GeneralPile, still validates.
                        bool stackHasCardsLeft = stack.TotalRemainingCountInSource(this.scene.Model.RemainingStacks.Counts) > 0;
                        bool canAddToDeck = stackHasCardsLeft
                            && this.scene.InProgressValidator.Validate(DeckUtil.WithCardInDeck(scene.Model.InProgressPiles, "GeneralPile", stack.Archetype.ArchetypeID, 1));

                        // When the card can't be added and there is no cursor, a click from the
                        // collection, the draft or the expanded view shows the card zoomed
                        // instead.
                        bool shouldShowZoomCardDialog = (!canAddToDeck && (!input.Cursor.HasValue && (sourceData.Source == ArchetypeSourceData.Sources.Collection || sourceData.Source == ArchetypeSourceData.Sources.Draft || expandedView.activeSelf)));

                        if (shouldShowZoomCardDialog)
                        {
                            zoomController.SetCard(stack.Archetype);
                        }
                        else
                        {
                            // The click goes to whichever pile DeckAndSideboardCards currently
                            // targets; any other target does nothing.
                            if (source == ArchetypeSourceData.Sources.Deck)
                            {
                                //Force the model to remove this card from the deck.
                                if (!DeckEditScene.Sidedecking && DeckbuilderUtil.IsAvatarType(stack.Archetype.CardTypeData.CardType))
                                {
                                    executor.Execute(new phoenix.deckeditor.commands.SelectAvatarCard(scene, stack.Archetype));
                                }
                                else
                                {
                                    scene.Model.MoveToDeck(stack.Archetype.ArchetypeID);
                                }
                                
                                AudioController.Play(this.dropSound, this.transform);
                            }
                            else if (source == ArchetypeSourceData.Sources.Sideboard)
                            {
                                scene.Model.MoveToSideboard(stack.Archetype.ArchetypeID);
                                AudioController.Play(this.dropSound, this.transform);
                            }
                        }
                    }
                }
                else
                {
                    //If we did full drag attributes, or we're searching on collection stacks -- then we want to 
                    //enable zoomed card dialogues on secondary clicks.
                    bool showZoomGUI = stack.ZoomStack
                        && (sourceData.Source != ArchetypeSourceData.Sources.Deck
                            || sourceData.Source == ArchetypeSourceData.Sources.Sideboard)
                        || this.expandedView.activeSelf;

                    if (showZoomGUI)
                    {
                        zoomController.SetCard(stack.Archetype);
                    }

                    // On non-mobile platforms, a secondary click on a deck card pages the
                    // collection to that card, unless the expanded view is open.
                    if (sourceData.Source == ArchetypeSourceData.Sources.Deck && !PhoenixPlatformUtil.CurrentPlatformIsMobile && !this.expandedView.activeSelf)
                    {
                        this.collectionCardArea.PageToSpecificCard(stack.Archetype.ArchetypeID);
                    }
                }
            }
        }
    }

    protected override ZoomedCardController zoomController { get { return scene.ZoomedCard; } }
}
