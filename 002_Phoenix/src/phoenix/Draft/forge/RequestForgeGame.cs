/*
 * Match request for a forge game. The server request is a PlayDraftGame built from the draft entry
 * ID alone, with no deck. The match context gets a GameMode component set to Forge.
 */
using phoenix.play.commands;
using phoenix.data.draft;
using solnerex.core.draft;
using solnerex.core.matchmaking;
using solnerex.core.data.composition;
using phoenix.enums;
using phoenix.data.context;
using solnerex.core.archetypes;
using phoenix.data.draft.messages.outgoing;

namespace phoenix.Draft.forge
{
    public sealed class RequestForgeGame : MatchRequest
    {
		private readonly DraftEntryID draftId;

		public RequestForgeGame(DraftEntryID draftId)
		{
			this.draftId = draftId;
		}

		protected override IRequest GetRequest()
		{
			return new PlayDraftGame(draftId);
		}

		protected override void extendMatchContext(DataComposition contextObj)
		{
			GameMode mode = contextObj.Add(new GameMode());
			mode.Mode = GameModes.Forge;
		}
	}
}
