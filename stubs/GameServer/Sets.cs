// Stand-in for the game server's card sets: answers GetSetFilters with AllSetFiltersList, the sets of data.json's
// "gateway"."sets" (each an id and its attributes in the wire format {"name": key, "value": v}).
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Sets
    {
        public static void Answer(Gateway gateway)
        {
            gateway.On("GetSetFilters", (client, msg) => client.Send("AllSetFiltersList", new JsonObject
            {
                ["filterData"] = gateway.Data["sets"]?.DeepClone() ?? new JsonArray(),
            }));
        }
    }
}
