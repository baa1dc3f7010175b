// Stand-in for the game server's card definitions: answers RequestArchetypes with the archetypes of data.json's
// "gateway"."archetypes" (those of the ids asked for, else all), their attributes in the wire format {"name": key, "value": v}.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Cards
    {
        public static void Answer(Gateway gateway)
        {
            gateway.On("RequestArchetypes", (client, message) =>
            {
                var ids = (message["archetypeIDs"] as JsonArray)?.Select(id => (string)id).ToHashSet(StringComparer.OrdinalIgnoreCase);
                var list = new JsonArray();
                foreach (var archetype in gateway.Data["archetypes"] as JsonArray ?? new JsonArray())
                {
                    if (ids == null || ids.Contains((string)archetype["archetypeID"])) list.Add(archetype.DeepClone());
                }
                client.Send("ArchetypesList", new JsonObject { ["archetypes"] = list });
            });
        }
    }
}
