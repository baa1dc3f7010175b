/*
 * Network message event carrying the sending account and emote string, under the JSON names
 * "player" and "emote".
 */
using solnerex.core.account;
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.match.emotes {
	[SolnerexJsonMessage(false)]
	public class PhoenixEmote : NetworkMessageEvent {
		
		[JsonName("player")] public AccountID Player;
		[JsonName("emote")] public string Emote;
		
		public PhoenixEmote(AccountID id, string emote) {
			Player = id;
			Emote = emote;
		}
	}
}
