// Stand-in for the game server's answers to the deck builder: a sample opening hand of seven cards drawn at random from
// the deck the client sends (its "GeneralPile"), and how many hands were redrawn for it (one when the player asks again).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class DeckBuilder
    {
        const int HandSize = 7;

        public static void Answer(Gateway gateway)
        {
            var random = new Random();
            gateway.On("GetSampleHand", (client, msg) =>
            {
                var pile = msg["deck"]?["piles"]?["GeneralPile"]?.AsArray().Select(id => (string)id).ToList();
                if (pile == null) return;
                var hand = pile.OrderBy(id => random.Next()).Take(HandSize);
                client.Send("SampleHand", new JsonObject
                {
                    ["archetypes"] = new JsonArray(hand.Select(id => (JsonNode)id).ToArray()),
                    ["redrawnHands"] = (bool?)msg["isRedraw"] == true ? 1 : 0,
                });
            });
        }
    }
}
