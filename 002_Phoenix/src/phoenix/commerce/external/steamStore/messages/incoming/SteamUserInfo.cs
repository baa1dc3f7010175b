/*
 * Incoming network event with five string fields for the Steam user, each read from the JSON key
 * named on it.
 */
using solnerex.core.data.JSON;

using JsonFx.Json;

namespace phoenix.commerce.external.steamStore.messages.incoming {
	[SolnerexJsonMessage(false)]
	public class SteamUserInfo : NetworkMessageEvent {

		[JsonName ("result")]
		public string Result;

		[JsonName("state")]
		public string State;

		[JsonName("country")]
		public string Country;

		[JsonName("currency")]
		public string Currency;

		[JsonName("status")]
		public string Status;
	}
}
