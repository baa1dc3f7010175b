// Stand-in for the game server's micro-campaign progress: answers MicroCampaignGetStatus with MicroCampaignStatus, the
// player's campaign nodes of data.json's "gateway"."microCampaignNodes" (each: id, status, attributes in the wire format).
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Campaigns
    {
        public static void Answer(Gateway gateway)
        {
            gateway.On("MicroCampaignGetStatus", (client, msg) =>
            {
                var nodes = gateway.Data["microCampaignNodes"]?[client.Account.AccountId];
                client.Send("MicroCampaignStatus", new JsonObject { ["nodes"] = nodes == null ? new JsonArray() : nodes.DeepClone() });
            });
        }
    }
}
