/*
 * Outgoing emote request. SendEmote fills GameID from the current AnimationMatchData just before
 * writing itself to the session.
 */
using solnerex.core.data.JSON;
using solnerex.core.match;
using solnerex.core.session;
using JsonFx.Json;
using UnityEngine;

namespace phoenix.match.emotes {
	[SolnerexJsonMessage(false)]
	public class PhoenixEmoteCommand {
		
		[JsonName("gameID")] public GameID GameID;
		[JsonName("emote")] public string Emote;
		
		public PhoenixEmoteCommand(string emote) {
			Emote = emote;
		}

		public void SendEmote() {
			GameID = AnimationMatchData.Find().GameID;
			SessionProvider.Find().Write(this);
		}
	}
}
