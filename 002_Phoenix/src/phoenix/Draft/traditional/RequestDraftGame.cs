/*
 * Match request for a traditional draft game. The server request is a PlayDraftGame carrying both
 * the draft entry ID and the deck supplied by the caller, held read-only until GetRequest runs.
 * The match context gets a GameMode component set to Draft.
 */
using solnerex.core.archetypes;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.draft;
using solnerex.core.ids;
using solnerex.core.matchmaking;

using phoenix.data.context;
using phoenix.data.draft.messages;
using phoenix.enums;
using phoenix.play.commands;
using phoenix.data.draft.messages.outgoing;

namespace phoenix.Draft.traditional
{
    public sealed class RequestDraftGame : MatchRequest
    {
		private readonly SerializableDeck deck;

		private readonly DraftEntryID draftId;

		public RequestDraftGame(DraftEntryID draftId, SerializableDeck deck)
		{
			this.draftId = draftId;
			this.deck = deck;
		}

		protected override IRequest GetRequest()
		{
            return new PlayDraftGame(draftId, deck);
		}

		protected override void extendMatchContext(DataComposition contextObj)
		{
			GameMode mode = contextObj.Add(new GameMode());
			mode.Mode = GameModes.Draft;
		}
	}
}
