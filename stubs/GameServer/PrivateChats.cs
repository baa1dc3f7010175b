// Stand-in for the game server's private chat (PrivateChat): a line a player sends to another account goes to that
// account's sessions, naming the sender; the match's emotes go this way (purpose "Emote"). A line to an account with
// no session is dropped, as the player is offline.
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class PrivateChats
    {
        /// Answers PrivateChat on the gateway.
        public static void Answer(Gateway gateway)
        {
            gateway.On("PrivateChat", (client, msg) =>
            {
                var to = (string)msg["accountID"];
                var line = new JsonObject
                {
                    ["accountID"] = client.Account.AccountId,
                    ["message"] = (string)msg["message"],
                    ["purpose"] = (string)msg["purpose"],
                };
                foreach (var other in gateway.Clients)
                {
                    if (other.Account != null && other.Account.AccountId == to) other.Send("PrivateChat", (JsonObject)line.DeepClone());
                }
            });
        }
    }
}
