using solnerex.core.data.JSON;
using solnerex.core.deck;
using solnerex.core.match;
using solnerex.core.matchmaking.messages.outgoing;
using System.Collections.Generic;

namespace phoenix.matchmaking.messages.outgoing
{
	/// <summary>
	/// Similar to the base class, but allows an <see cref="IDictionary{TKey,TValue}"/> to override options in the <see cref="Match"/> configuration.
	/// </summary>
	[SolnerexJsonMessage(false)]
	public class PhoenixRequestSinglePlayerMatch : RequestSinglePlayerMatch
	{
		/// <summary>
		/// Adds nothing of its own; the deck, id and options go straight to the base constructor.
		/// </summary>
		public PhoenixRequestSinglePlayerMatch(SerializableDeck deck, SolitaireID solitaireID, IDictionary<string, string> matchOptions) : base(deck, solitaireID, matchOptions) { }
	}
}
