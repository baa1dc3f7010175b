/*
 * Button or toggle in the deck selection screen that either starts a new deck or switches the
 * shared selector model between modes such as delete and clone. changeMode handles clicks.
 * dirtyUpdate runs on model version changes: it enables the delete or clone toggle only when some
 * deck qualifies, turns this toggle off when another mode is active, and switches the label
 * between the action name and cancel.
 */
using solnerex.core.deck;
using solnerex.core.commands;
using solnerex.core.collection;
using solnerex.core.data;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.session;
using phoenix.data.events;
using phoenix.deckeditor.commands;
using phoenix.DeckEditor.composition;
using phoenix.DeckEditor.composition.commands;
using phoenix.DeckEditor.select;
using phoenix.enums;
using phoenix.profile;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.DeckEditor
{

  public sealed class DeckSelectButton : VersionedSubscriber<deckbuilder.DeckSelectorModel>
  {
    // Public Data Members
    public DeckSelectAction ButtonMode;
    public Text Label;



    // Private Data Members
    private Toggle toggle;

    // Public API
    public DeckSelectButton()
    { }

    protected override void start()
    {
      base.start();
      // Every instance starts with the delete label. trySetText ignores it unless the mode is
      // Delete or Clone, and for Clone the text is replaced by the next dirtyUpdate.
      trySetText(L.LT("deckbuilder.deckselect.deletebutton"));
      // The toggle may be absent; the component then acts as a plain button and changeMode treats
      // it as always on.
      toggle = GetComponent<Toggle>();
    }

    public void changeMode()
    {
      // New opens the deck editor in collection mode on an empty deck and leaves the select mode
      // unchanged.
      if(ButtonMode == DeckSelectAction.New)
      {

        DeckComponent deck = PhoenixDecks.GetEmpty();
        var initData = new DeckBuilderConfig(DeckBuilderConfig.Mode.Collection, deck, false);
        CommandUtil.Execute(new EditDeck(initData, new GoToCards(), null, false));
      }
      else if((toggle == null || toggle.isOn) && (Model.SelectMode != ButtonMode))
      {
        // Reached when the toggle is on, or absent, and a different mode is active: switches the
        // model to this button's mode.
        Model.SelectMode = ButtonMode;
      }
      else if(Model.SelectMode == ButtonMode && toggle != null && !toggle.isOn)
      {
        // Turning off the active mode's toggle falls back to Edit; for example, unticking Delete
        // while in delete mode returns to Edit.
        Model.SelectMode = DeckSelectAction.Edit;
      }
    }

    private void trySetText(string text)
    {
      if(Label != null)
      {
        // Only delete and clone buttons have labels managed here.
        if(ButtonMode == DeckSelectAction.Delete || ButtonMode == DeckSelectAction.Clone)
        {
          Label.text = text;
        }
      }
    }

    protected override void dirtyUpdate()
    {
      if(toggle != null)
      {
        if(ButtonMode == DeckSelectAction.Delete)
        {
          toggle.interactable = model.HasDeleteableDecks();
        }
        else if(ButtonMode == DeckSelectAction.Clone)
        {
          toggle.interactable = model.HasCloneableDecks();
        }

        // Keeps only the active mode's toggle on, for example after another button has switched
        // the mode.
        if(toggle.isOn && Model.SelectMode != ButtonMode)
        {
          toggle.isOn = false;
        }
      }

      if(ButtonMode == DeckSelectAction.Delete)
      {
        if(Model.SelectMode == DeckSelectAction.Delete)
        {
          // While delete mode is active the button reads as cancel, because pressing it again
          // turns the toggle off and changeMode returns to Edit.
          trySetText(L.LT("deckbuilder.dialog.cancelbutton"));
        }
        else
        {
          trySetText(L.LT("deckbuilder.deckselect.deletebutton"));
        }
      }
      else if(ButtonMode == DeckSelectAction.Clone)
      {
        if(Model.SelectMode == DeckSelectAction.Clone)
        {
          trySetText(L.LT("deckbuilder.dialog.cancelbutton"));
        }
        else
        {
          trySetText(L.LT("deckbuilder.deckselect.clone"));
        }
      }
    }
  }

} // namespace
