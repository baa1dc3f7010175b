// Stand-in for the game server's passing of messages between players, each online on a connection of its own: a private
// chat line (PrivateChat, the recipient's account id becoming the sender's) and a challenge to a match
// (RequestMatchWithSpecificClient, handed on as SpecificClientMatchRequested with its path; taken up with
// AcceptMatchWithSpecificClient, both then playing a casual versus game with the decks they sent (Leagues.Play), or turned down with RejectSpecificClientMatch, MatchRequestRejected).
// A challenge to a player who is not online fails at once (MatchQueueJoinFailed with the game's error code 2520013).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class FriendMessages
    {
        const int SpecificClientNotOnline = 2520013; // the error code the game reads (RequestMatchWithClientCommand)

        public static void Answer(Gateway gateway)
        {
            var challenges = new Dictionary<string, Gateway.Client>();
            var decks = new System.Collections.Concurrent.ConcurrentDictionary<string, JsonNode>(); // the challenger's deck by path

            Gateway.Client[] online(string accountId)
            {
                return gateway.Clients.Where(c => c.Account != null && c.Account.AccountId == accountId).ToArray();
            }

            gateway.On("PrivateChat", (client, msg) =>
            {
                foreach (var to in online((string)msg["accountID"]))
                {
                    to.Send("PrivateChat", new JsonObject { ["accountID"] = client.Account.AccountId, ["message"] = (string)msg["message"], ["purpose"] = (string)msg["purpose"] });
                }
            });
            gateway.On("RequestMatchWithSpecificClient", (client, msg) =>
            {
                var opponents = online((string)msg["opponentID"]);
                if (opponents.Length == 0)
                {
                    client.Send("MatchQueueJoinFailed", new JsonObject { ["reason"] = "dialog.challengefailed.specificclientnotonline.body", ["code"] = SpecificClientNotOnline });
                    return;
                }
                var path = "challenge/" + Guid.NewGuid().ToString("N");
                lock (challenges) challenges[path] = client;
                decks[path] = msg["deck"];
                foreach (var to in opponents) to.Send("SpecificClientMatchRequested", new JsonObject { ["accountID"] = client.Account.AccountId, ["path"] = path });
            });
            gateway.On("AcceptMatchWithSpecificClient", (client, msg) =>
            {
                var challenger = take(challenges, (string)msg["path"]);
                if (challenger == null)
                {
                    client.Send("MatchRequestRejected", new JsonObject());
                    return;
                }
                decks.TryRemove((string)msg["path"], out var deck);
                Leagues.Play(gateway, challenger, deck, "Casual");
                Leagues.Play(gateway, client, msg["deck"], "Casual");
            });
            gateway.On("RejectSpecificClientMatch", (client, msg) => take(challenges, (string)msg["path"])?.Send("MatchRequestRejected", new JsonObject()));
        }

        static Gateway.Client take(Dictionary<string, Gateway.Client> challenges, string path)
        {
            lock (challenges)
            {
                Gateway.Client challenger;
                if (path == null || !challenges.TryGetValue(path, out challenger)) return null;
                challenges.Remove(path);
                return challenger;
            }
        }
    }
}
