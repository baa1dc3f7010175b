/*
 * Match request that accepts a specific opponent's match through the given path with the selected
 * deck. It marks the resulting match context as a Challenge game mode by adding a GameMode
 * component. Apart from the path, it matches RequestMatchWithSingle, which asks rather than
 * accepts.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.deck;
using phoenix.data;
using phoenix.play.commands;
using solnerex.core.matchmaking;
using solnerex.core.account;
using phoenix;
using phoenix.data.context;
using solnerex.core.data.composition;
using phoenix.enums;

namespace phoenix.data.social.commands
{
	internal class AcceptMatchRequest : MatchRequest
	{
		private readonly AccountID opponentID;
		private readonly string path;
		private readonly SerializableDeck selectedDeck;

		public AcceptMatchRequest(AccountID opponentId, string path, SerializableDeck selectedDeck)
		{
			this.opponentID = opponentId;
			this.path = path;
			this.selectedDeck = selectedDeck;
		}

		protected override IRequest GetRequest()
		{
			return new MatchmakingCommands.AcceptMatchWithSpecificClient(path, opponentID, selectedDeck);
		}

		protected override void extendMatchContext(DataComposition contextObj)
		{
			GameMode gameMode = contextObj.Add(new GameMode());
			gameMode.Mode = GameModes.Challenge;
		}
	}
}
