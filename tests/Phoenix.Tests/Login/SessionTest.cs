using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.data;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Phoenix.Tests.UI;

namespace Phoenix.Tests.Login
{
    /// The engine's part for the jobs around the login: a live session fed by hand, and the player's account loaded from it.
    public abstract class SessionTest : UiTest
    {
        protected readonly AsyncWargSession Session = new AsyncWargSession();
        protected readonly SessionProvider Provider;
        protected readonly AccountProvider Account;

        protected SessionTest()
        {
            // Attribute definitions must be in place before account attributes are parsed.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            Provider = Create<SessionProvider>();
            Provider.gameObject.AddComponent<SessionOptions>();
            Account = Create<AccountProvider>();
            Account.SetFactory(new PhoenixAccount());
            Account.SetSource(new WargAccountSource(Account, Provider));
            Provider.Initialize(Session);
        }

        protected void LogIn(string screenName)
        {
            // Every login uses account 1001; only the screen name changes.
            Session.Receive("{\"type\":\"AccountInfo\",\"account\":{\"accountID\":\"1001\",\"username\":\"ada@example.com\",\"attributes\":[" +
                ScreenName(screenName) + "]}}");
            EngineLoop.RunUntil(() => Account.Initialized);
            // Drains what the login wrote, so later checks see only new messages.
            Sent();
        }

        protected static string ScreenName(string name)
        {
            return "{\"name\":" + PhoenixAttributes.ScreenName.Key + ",\"value\":\"" + name + "\"}";
        }

        /// The messages the client has written to the server since last asked.
        protected List<JObject> Sent()
        {
            var sent = new List<JObject>();
            string json;
            while (Session.TryTakeOutgoing(out json)) sent.Add(JObject.Parse(json));
            return sent;
        }

        /// Runs frames until the client writes a message of the type; returns it.
        protected JObject AwaitSent(string type)
        {
            JObject found = null;
            // Messages of other types taken during the wait are dropped; found is null if none of
            // the type comes before RunUntil gives up.
            EngineLoop.RunUntil(() => (found = Sent().Find(m => (string)m["type"] == type)) != null);
            return found;
        }
    }
}
