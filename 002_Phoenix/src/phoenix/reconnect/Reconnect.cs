/*
 * A match request whose GetRequest builds a ReconnectToGame for the in-progress game held by the
 * given status.
 */
using solnerex.core.match.messages.outgoing;
using solnerex.core.matchmaking;

using phoenix.play.commands;

namespace phoenix.reconnect
{
	class Reconnect: MatchRequest
	{
		private readonly ReconnectStatus	status;
	
		public Reconnect(ReconnectStatus status)
		{
			this.status		= status;
		}
	
		protected override IRequest GetRequest()
		{
			return new ReconnectToGame(status.InProgressGame);
		}
	}
}
