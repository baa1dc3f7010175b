/*
 * Defines the JSON messages for sideboarding. StartingSideboarding carries a game ID.
 * PhoenixSideboardSelectionRequired carries a deck option with loser, required and current-time
 * values. SideboardingPlayerCompleted pairs a game ID with an account ID.
 */
using solnerex.core.data;
using solnerex.core.data.JSON;
using solnerex.core.match;
using solnerex.core.match.selection.messages;
using JsonFx.Json;

namespace phoenix.match.messages
{
	[SolnerexJsonMessage(false)]
	public class StartingSideboarding : GameMessage
	{
		/// <summary>
		/// This lowercase property wraps the inherited GameID so it serializes under the "gameID"
		/// key, and reads and writes pass straight through to GameID.
		/// </summary>
		[JsonName("gameID")]
		public GameID gameID { get { return GameID; } set { GameID = value; } }
	}

	[SolnerexJsonMessage(false)]
	public class PhoenixSideboardSelectionRequired : SelectionMessage
	{
		[JsonName("deckOption")]
		public solnerex.core.deck.SerializableDeck Deck;

		[JsonName("loser")]
		public bool Loser;

		[JsonName("required")]
		public bool Required;

		[JsonName("currentTime")]
		public long CurrentTime;
	}

	[SolnerexJsonMessage(false)]
	public class SideboardingPlayerCompleted : GameMessage
	{
		[JsonName("gameID")]
		public GameID gameID { get { return GameID; } set { GameID = value; } }

		[JsonName("accountID")]
		public solnerex.core.account.AccountID AccountID;
	}
}
