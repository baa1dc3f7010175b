// Stand-in for the game server's answer to a demo kiosk's e-mail sign-up (StoreEmail): it keeps each new address that
// looks like one, and refuses others with the reason.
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
            return kept;
        }
    }
}
