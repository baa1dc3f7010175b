// Stand-in for the game server's answer to a demo kiosk's e-mail sign-up (StoreEmail): it keeps each new address that
// looks like one, and refuses others with the reason. A demo match (PhoenixRequestSinglePlayerDemoMatch) is a game against
// the computer in which the player plays the computer's deck of data.json ("computer"), as a demo player brings none.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Demo
    {
        /// Answers StoreEmail on the gateway; the list holds the addresses kept.
        public static List<string> Answer(Gateway gateway)
        {
            var kept = new List<string>();
            gateway.On("StoreEmail", (client, msg) =>
            {
                var email = ((string)msg["email"] ?? "").Trim();
                string error = null;
                lock (kept)
                {
                    if (email.IndexOf('@') < 1 || email.IndexOf('@') == email.Length - 1) error = "Not an e-mail address.";
                    else if (kept.Contains(email)) error = "This address is already signed up.";
                    else kept.Add(email);
                }
                client.Send("StoreEmailResult", new JsonObject { ["success"] = error == null, ["errorMessage"] = error });
            });
            gateway.On("PhoenixRequestSinglePlayerDemoMatch", (client, msg) =>
            {
                client.Send("MatchQueueEntered", new JsonObject { ["estimatedWaitTime"] = 0 });
                var deck = new JsonObject { ["piles"] = new JsonObject { ["GeneralPile"] = gateway.Data["computer"]["deck"].DeepClone() } };
                Match.Start(gateway, client, deck, new JsonObject { ["gameHandler"] = "PhoenixSolitaire" });
            });
            return kept;
        }
    }
}
