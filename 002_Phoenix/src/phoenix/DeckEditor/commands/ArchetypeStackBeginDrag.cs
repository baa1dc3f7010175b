/*
 * Command that starts dragging a copy of a deck editor archetype stack. The constructor rejects a
 * null deck or press. Execution reads the deck's drag state and the stack's source, decides
 * whether the stack may be dragged, maps the source to a drag state and starts the drag, all in a
 * single step.
 */
namespace phoenix.deckeditor.commands {

  using solnerex.core.commands;
  using solnerex.core.data.composition;
  using solnerex.core.input;
  using solnerex.core;
  using System;
  using UnityEngine;
  using deckeditor.data;
  using deckeditor;
  using System.Collections;

  public class ArchetypeStackBeginDrag : Command {

    readonly DataComposition deck;
    readonly phoenix.deckEditor.ArchetypeStack stack;
    readonly Press press;

    public ArchetypeStackBeginDrag(DataComposition deck, phoenix.deckEditor.ArchetypeStack stack, Press press) {
      if(deck == null) {
        throw new ArgumentNullException("Deck is null");
      }
      if(press == null) {
        throw new ArgumentNullException("Press is null");
      }
      this.deck = deck;
      this.stack = stack;
      this.press = press;
    }

    protected override IEnumerator execute() {
      ArchetypeDragState dragState = deck.GetOne<ArchetypeDragState>();
      ArchetypeSourceData ads = stack.GetOne<ArchetypeSourceData>();

      bool isAvatarStack = DeckbuilderUtil.IsAvatarType(stack.Archetype.GetOne<phoenix.data.Cards.CardTypeData>().CardType);
      // Avatar and purchase stacks never drag, and deck stacks drag only while the deck allows
      // removal, so a non-avatar deck stack with CanRemove false is left alone while a non-avatar
      // sideboard stack always passes.
      if(!isAvatarStack && ads.Source != ArchetypeSourceData.Sources.Purchase &&
         (ads.Source != ArchetypeSourceData.Sources.Deck || deck.GetOne<global::deckeditor.data.DeckAndSideboardCards>().CanRemove)) {
        // The drag carries a stack read from a cloned composition rather than the original stack.
        var toDrag = stack.Composition.Clone().GetOne<phoenix.deckEditor.ArchetypeStack>();
        ArchetypeDragState.DragStates dragSource;
        switch(ads.Source) {
          case ArchetypeSourceData.Sources.Deck:
            dragSource = ArchetypeDragState.DragStates.DraggingFromDeck;
            break;
          case ArchetypeSourceData.Sources.Collection:
          // Collection and Draft both count as dragging from the available pool.
          case ArchetypeSourceData.Sources.Draft:
            dragSource = ArchetypeDragState.DragStates.DraggingFromAvailable;
            break;
          case ArchetypeSourceData.Sources.Sideboard:
            dragSource = ArchetypeDragState.DragStates.DraggingFromSideboard;
            break;
          default:
            dragSource = ArchetypeDragState.DragStates.Off;
            Debug.LogError("No switch for Source " + ads.Source);
            break;
        }
        dragState.StartDrag(dragSource, press, toDrag);
      }
      yield break;
    }
  }
}
