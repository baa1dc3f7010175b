using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.match;

namespace phoenix.reconnect
{
	/// Sent by the server at login: the game the player is still in, or none.
	[SolnerexJsonMessage]
	public class InMatchStatus : NetworkMessageEvent
	{
		/// <summary>
		/// Left null when there is no game in progress.
		/// </summary>
		[JsonName("gameID")]
		public GameID GameID;
	}
}
