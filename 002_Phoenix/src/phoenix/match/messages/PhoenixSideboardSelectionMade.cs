using solnerex.core.data.JSON;
using solnerex.core.deck;
using solnerex.core.match;
using JsonFx.Json;

namespace phoenix.match.messages
{
	/// The player's answer to a PhoenixSideboardSelectionRequired: the deck for the next game, from the deck and sideboard
	/// offered, and whether the player would go first (when the player may choose).
	[SolnerexJsonMessage]
	public class PhoenixSideboardSelectionMade : NetworkMessageEvent
	{
		/// <summary>
		/// All four values are sent as given; nothing is checked here, and GoFirst is sent even
		/// when the player may not choose.
		/// </summary>
		public PhoenixSideboardSelectionMade(GameID gameID, int counter, SerializableDeck deck, bool goFirst)
		{
			GameID = gameID;
			Counter = counter;
			Deck = deck;
			GoFirst = goFirst;
		}

		[JsonName("gameID")]
		public GameID GameID;

		[JsonName("counter")]
		public int Counter;

		[JsonName("deck")]
		public SerializableDeck Deck;

		[JsonName("goFirst")]
		public bool GoFirst;
	}
}
