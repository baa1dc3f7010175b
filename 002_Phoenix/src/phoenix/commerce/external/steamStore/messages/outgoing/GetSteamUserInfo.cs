/*
 * Outgoing message that carries a Steam user id under the "steamID" key.
 */
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.commerce.external.steamStore.messages.outgoing {
	[SolnerexJsonMessage(false)]
	public class GetSteamUserInfo {

		[JsonName("steamID")]
		public ulong SteamID;
	}
}
