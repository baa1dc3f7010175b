// Stand-in for the game server's refer-a-friend rewards: the tiers of data.json's "gateway"."referralRewards" (each the
// number of referred friends it needs, its rewards and its description) and the number of friends each account referred
// ("referred", by account id). The account's ReferredCount and ReferredUnclaimed (the tiers reached and not claimed yet)
// come with its AccountInfo; GetFriendReferralRewards → FriendReferralRewardConfiguration; ClaimFriendReferralRewards pays
// each tier unclaimed into the wallet and the collection (Store.Credit) and sends its FriendReferralRewards (the tier's
// description and rewards) as a notification (Rewards.Notify), then ReferredUnclaimed 0 (AccountPropertiesUpdated). The tiers claimed are kept by account id while the server runs.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Referrals
    {
        // The keys of the account attributes, as the game numbers them (PhoenixAttributes).
        const int ReferredCountAttribute = 207, ReferredUnclaimedAttribute = 208;

        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            gateway.On("GetFriendReferralRewards", (client, msg) => client.Send("FriendReferralRewardConfiguration", new JsonObject
            {
                ["rewards"] = data["referralRewards"]?.DeepClone() ?? new JsonArray(),
            }));
            gateway.On("ClaimFriendReferralRewards", (client, msg) =>
            {
                JsonNode[] tiers;
                lock (data)
                {
                    tiers = unclaimed(data, client);
                    var claimed = data["referralsClaimed"] as JsonObject;
                    if (claimed == null) data["referralsClaimed"] = claimed = new JsonObject();
                    claimed[client.Account.AccountId] = ((int?)claimed[client.Account.AccountId] ?? 0) + tiers.Length;
                }
                foreach (var tier in tiers)
                {
                    var rewards = tier["rewardDefs"]?.DeepClone() as JsonArray ?? new JsonArray();
                    Store.Credit(data, client, rewards);
                    Rewards.Notify(gateway, client, "FriendReferralRewards", new JsonObject { ["rewardTitle"] = (string)tier["description"], ["rewards"] = rewards.DeepClone() });
                }
                client.Send("AccountPropertiesUpdated", new JsonObject { ["attributes"] = new JsonArray(Attributes(data, client)) });
            });
        }

        /// The account's referral attributes: the friends it referred, the tiers it reached and has not claimed.
        public static JsonNode[] Attributes(JsonNode data, Gateway.Client client)
        {
            lock (data) return new JsonNode[]
            {
                new JsonObject { ["name"] = ReferredCountAttribute, ["value"] = referred(data, client) },
                new JsonObject { ["name"] = ReferredUnclaimedAttribute, ["value"] = unclaimed(data, client).Length },
            };
        }

        static int referred(JsonNode data, Gateway.Client client)
        {
            return (int?)data["referred"]?[client.Account.AccountId] ?? 0;
        }

        static JsonNode[] unclaimed(JsonNode data, Gateway.Client client)
        {
            int claimed = (int?)data["referralsClaimed"]?[client.Account.AccountId] ?? 0;
            return (data["referralRewards"] as JsonArray ?? new JsonArray()).Where(tier => (int)tier["requiredFriends"] <= referred(data, client))
                .OrderBy(tier => (int)tier["requiredFriends"]).Skip(claimed).ToArray();
        }
    }
}
