// Stand-in for the game server's presence service: it tells a player its friends (the friendships of the shared
// account store) and their presence, and tells the friends when a player comes in, sets its presence or leaves.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Social
    {
        public static void Answer(Gateway gateway)
        {
            var presences = new Dictionary<Gateway.Client, string>();

            string presenceOf(string accountId)
            {
                lock (presences) return presences.Where(p => p.Key.Account.AccountId == accountId).Select(p => p.Value).LastOrDefault() ?? "Offline";
            }

            List<Account> friendsOf(Account account)
            {
                lock (gateway.Accounts)
                {
                    return gateway.Accounts.Friends.Where(f => f.Item1 == account.AccountId || f.Item2 == account.AccountId)
                        .Select(f => gateway.Accounts.ById(f.Item1 == account.AccountId ? f.Item2 : f.Item1))
                        .Where(a => a != null).ToList();
                }
            }

            JsonObject entry(Account account)
            {
                return new JsonObject { ["accountId"] = account.AccountId, ["username"] = account.Username, ["presence"] = presenceOf(account.AccountId) };
            }

            void tellFriends(Account account)
            {
                var friendIds = new HashSet<string>(friendsOf(account).Select(f => f.AccountId));
                foreach (var client in gateway.Clients.Where(c => c.Account != null && friendIds.Contains(c.Account.AccountId)))
                {
                    client.Send("FriendPresences", new JsonObject { ["friends"] = new JsonArray(entry(account)) });
                }
            }

            gateway.OnLogin(client =>
            {
                lock (presences) presences[client] = "Online";
                tellFriends(client.Account);
            });
            gateway.OnLogout(client =>
            {
                lock (presences) presences.Remove(client);
                tellFriends(client.Account);
            });
            gateway.On("GetFriendPresences", (client, msg) => client.Send("FriendPresences", new JsonObject
            {
                ["friends"] = new JsonArray(friendsOf(client.Account).Select(f => (JsonNode)entry(f)).ToArray()),
            }));
            gateway.On("SetPresence", (client, msg) =>
            {
                lock (presences) presences[client] = (string)msg["presence"] ?? "Online";
                tellFriends(client.Account);
            });
        }
    }
}
