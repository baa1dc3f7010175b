/*
 * Network message carrying an emote: the account goes in JSON key "player" and the emote text in
 * "emote", both set by the constructor.
 */
using solnerex.core.data.JSON;
using solnerex.core.account;
using phoenix.data.chat;

namespace phoenix.match.emotes.messages
{
    [SolnerexJsonMessageAttribute(false)]
    public class PhoenixEmote : NetworkMessageEvent
    {
        [JsonFx.Json.JsonName("player")]
        public AccountID Player;
        [JsonFx.Json.JsonName("emote")] 
        public string Emote;

        public PhoenixEmote(AccountID id, string emote)
        {
            Player = id;
            Emote = emote;
        }
    }
}
