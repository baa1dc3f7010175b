/*
 * Survival status data holds the opponents to display and the player's deck ID, in an abstract
 * class tagged TypeHinting("name") for concrete subclasses.
 */
using solnerex.core.data;
using solnerex.core.data.JSON;
using solnerex.core.deck;
using solnerex.core.match.messages;
using JsonFx.Json;

namespace phoenix.data.survival.messages
{
	[TypeHinting("name")]
	public abstract class SurvivalStatus
	{
		[JsonName("opponents")]
		public System.Collections.Generic.List<SurvivalOpponentDisplayData> Opponents;

		[JsonName("playerDeck")]
		public DeckID PlayerDeck;
	}
}
