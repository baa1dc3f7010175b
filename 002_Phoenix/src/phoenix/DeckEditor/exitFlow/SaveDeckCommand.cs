/*
 * Saves the deck open in the editor and reports the outcome through Validation, Success and
 * Cancelled. When sidedecking, the work goes to SideDeckSaver. Draft decks are sent with
 * DraftDeckSaveToServer under the current draft's id. Other decks first pass the default-name and
 * unique-name commands, then go to SaveDeckToServer, and a successful save is reloaded into the
 * edit model. ShowDeckWarnings turns the validation results into a warning dialog, and choosing
 * Back there marks the deck as unsaved again.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.deck.commands;
using phoenix.Draft;
using phoenix.context;
using phoenix.data;
using phoenix.data.context;
using deckeditor.data;
using phoenix.data.deck;
using phoenix.data.events;
using phoenix.DeckEditor.exitFlow;
using phoenix.DeckEditor.exitFlow.dialogs;
using phoenix.enums;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace phoenix.DeckEditor.exitFlow {
  //the main command for saving a deck decision. Checks for edge cases in saving, default names and incorrect deck formats
  public class SaveDeck : Command {
    /// <summary>
    /// Only the draft and normal paths set this, so it stays null after a sidedeck save.
    /// </summary>
    public DeckValidationResult[] Validation { get; private set; }
    public bool Success { get; private set; }
    public bool Cancelled { get; private set; }
    protected override IEnumerator execute() {
      var editScene = Finder.FindOrThrow<DeckEditScene>();

      // The edit time is recorded before any save attempt, so it changes even when the save later
      // fails or is cancelled.
      Finder.FindOrThrow<DeckLastEditedTimes>().SetTimeForDeck(editScene.Model.DeckID);

      DeckID outputID = null;

      if (DeckEditScene.Sidedecking) {
        var saver = Finder.FindOrThrow<SideDeckSaver>();
        // The saver's enumerator is stepped by hand so each value it yields passes out to whatever
        // runs this command; Success and Cancelled are read only after it finishes.
        var solicit = saver.Solicit();
        while (solicit.MoveNext()) {
          yield return solicit.Current;
        }
        Success = saver.Success;
        Cancelled = saver.Cancelled;
      }
      else {
        var gameMode = Finder.FindOrThrow<GameModeProvider>();

        var mode = editScene.Model.Composition.GetOne<GameModeData>().Mode;


        if (mode == GameModes.Draft) {

          // The cast needs the draft-mode state to be a DraftEvent; any other state type throws
          // here.
          var instanceId = ((DraftEvent)gameMode.GetStateForMode(GameModes.Draft)).DraftId;
          var saveDraft = new DraftDeckSaveToServer(instanceId, editScene.Model.AsSerializableDeck());
          yield return CommandUtil.Execute(saveDraft);

          Validation = saveDraft.Validation;
          outputID = saveDraft.SavedDeck.DeckID;
          Success = saveDraft.Success;

        }
        else {
          // Then chains the two checks, so the unique-name check runs only after the default-name
          // check, and both finish before the deck is serialized below.
          yield return CommandUtil.Execute(new CheckDefaultDeckName().Then(new EnsureUniqueDeckName()));

          var save = new SaveDeckToServer(editScene.Model.AsSerializableDeck());
          yield return CommandUtil.Execute(save);

          Validation = save.Validation;
          outputID = save.SavedDeck.DeckID;
          Success = save.Success;

          // TryFind returns null when no local deck list view state exists, and then the seen flag
          // is simply not set.
          var localDecks = Finder.TryFind<LocalDeckListViewState>();
          if (localDecks != null) {
            localDecks.SetDeckEverSeen(save.SavedDeck.DeckID, true);
          }

          if (Success) {
            // After a success the edit model is reloaded from the Decks collection by the server's
            // deck id, so later edits apply to the stored copy.
            var deck = Finder.FindOrThrow<Decks>().All[save.SavedDeck.DeckID];

            editScene.Model.Load(deck);

            // This runs only when the save succeeded, so it always clears the unsaved flag.
            editScene.Model.Composition.GetOne<DeckSave>().UnsavedChanges = !save.Success;
          }
        }
      }
    }
  }

  public class ShowDeckWarnings : Command {
    public bool Cancelled { get; private set; }

    private readonly DeckValidationResult[] results;
    private readonly bool allowCancel;
    /// <summary>
    /// A null array throws, but null entries inside it are allowed and are skipped during
    /// execution.
    /// </summary>
    public ShowDeckWarnings(DeckValidationResult[] results, bool allowCancel = false) {
      if (results == null) {
        throw new ArgumentNullException("results");
      }

      this.results = results;
      this.allowCancel = allowCancel;
    }

    //determine all warnings
    protected override IEnumerator execute() {
      // Only invalid results count, and their detail lists are flattened into one list; valid or
      // null results add nothing.
      List<DeckValidationDetail> details = results.Where(result => result != null && !result.Valid).SelectMany(result => result.Results).ToList();

      //if there are any warnings, compile them and show them to the player
      if (details.Any()) {
        var resultString = new System.Text.StringBuilder(L.LT("deckbuilder.savesuccess.invalid.reasons")).AppendLine();
        foreach (var detail in details) {
          resultString.AppendLine(detail.Explanation);
        }

        // The Back button is offered only when the caller allowed cancelling, so without it
        // Cancelled can never become true.
        var buttons = allowCancel ? new[] { DeckBuilderDialog.Result.OK, DeckBuilderDialog.Result.Back } : new[] { DeckBuilderDialog.Result.OK };
        var dialog = new ShowDeckBuilderDialog(L.LT("deckbuilder.decksave.invalid.header"), resultString.ToString(), buttons);
        yield return CommandUtil.Execute(dialog);

        // If there were no details, no dialog is shown and Cancelled stays false.
        Cancelled = dialog.Result == DeckBuilderDialog.Result.Back;

        if (Cancelled) {
          Finder.FindOrThrow<DeckEditScene>().Model.Composition.GetOne<DeckSave>().UnsavedChanges = true;
        }
      }
    }
  }
}
