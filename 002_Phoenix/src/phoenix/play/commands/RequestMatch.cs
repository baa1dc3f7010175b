/*
 * Match request that queues the selected deck on a named queue and records the chosen game mode in
 * the match context.
 */
using solnerex.core.deck;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.outgoing;
using phoenix.data.context;
using phoenix.enums;

namespace phoenix.play.commands
{
    /// <summary>
    /// A command for requesting a match.
    /// </summary>
	public sealed class RequestMatch : MatchRequest
	{
        private readonly QueueName queue;
		private readonly SerializableDeck selectedDeck;
		private readonly GameModes gameMode;

        public RequestMatch(SerializableDeck selectedDeck, QueueName queue, GameModes gameMode)
        {
            this.selectedDeck = selectedDeck;
            this.queue = queue;
			this.gameMode = gameMode;
        }

		protected override IRequest GetRequest()
		{
			// The queue is sent in its string form; the last argument is passed as null.
			return new RequestQueueMatch(selectedDeck, queue.ToString(), null);
		}

		protected override void extendMatchContext(solnerex.core.data.composition.DataComposition contextObj)
		{
			// The mode given at construction goes only into the context, not into the request.
			var gameModeContext = contextObj.Add(new GameMode());
			gameModeContext.Mode = gameMode;
		}
    }
}
