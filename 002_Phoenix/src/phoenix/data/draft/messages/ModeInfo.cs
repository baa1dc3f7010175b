/*
 * JSON-mapped draft progress: losses, lives remaining, the current round read from the key
 * onRound, and the current deck.
 */
namespace phoenix.data.draft.messages
{
	public class ModeInfo
	{
		[JsonFx.Json.JsonName("losses")]
		public int Losses;

		[JsonFx.Json.JsonName("livesRemaining")]
		public int LivesRemaining;

		[JsonFx.Json.JsonName("onRound")]
		public int CurrentRound;

		[JsonFx.Json.JsonName("currentDeck")]
		public DraftDeck Deck;
	}
}
