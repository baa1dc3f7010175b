/*
 * Command that saves a draft deck to the server and waits for the reply. execute registers
 * handlers for both the success and the failure message, writes a SaveDraftDeck request, then
 * yields once per frame until either handler clears waiting. After that it unregisters both
 * handlers. Success, SavedDeck and Validation hold the outcome once the command has finished.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.deck.messages;
using solnerex.core.draft;
using solnerex.core.session;
using phoenix.data.draft.messages.outgoing;
using System;
using System.Collections;

namespace phoenix
{
	public class DraftDeckSaveToServer : Command
	{
		public bool Success
		{
			get;
			private set;
		}
		public DeckValidationResult[] Validation
		{
			get;
			private set;
		}
		public SerializableDeck SavedDeck
		{
			get;
			private set;
		}

		private readonly SerializableDeck deckToSave;
		private readonly DraftEntryID draftID;
		private SessionProvider sessionProvider;
		private bool waiting;

		public DraftDeckSaveToServer(DraftEntryID draftID, SerializableDeck deck)
		{
			if (deck == null)
			{
				// A null deck is rejected at construction, so execute always sends a deck.
				throw new ArgumentNullException();
			}
			deckToSave = deck;
			this.draftID = draftID;
		}

		protected override IEnumerator execute()
		{
			Finder.TryFind(out sessionProvider);
			sessionProvider.AddListener<DraftDeckSaved>(handle);
			sessionProvider.AddListener<DeckSaveFailed>(handle);
			sessionProvider.Write(new SaveDraftDeck(draftID, deckToSave));
			waiting = true;
			while (waiting)
			{
				yield return null;
			}

			sessionProvider.RemoveListener<DraftDeckSaved>(handle);
			sessionProvider.RemoveListener<DeckSaveFailed>(handle);
		}

		/// <summary>
		/// Copies the server's saved deck and validation results, then ends the wait.
		/// </summary>
		private void handle(DraftDeckSaved msg)
		{
			Success = true;
			SavedDeck = msg.Deck;
			Validation = msg.Validation;
			waiting = false;
		}

		/// <summary>
		/// On failure every result is reset, so stale values from an earlier reply are not kept.
		/// </summary>
		private void handle(DeckSaveFailed msg)
		{
			Success = false;
			SavedDeck = null;
			Validation = null;
			waiting = false;
		}
	}
}
