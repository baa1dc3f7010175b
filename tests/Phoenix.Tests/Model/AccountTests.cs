/*
 * Checks that the account provider fills the game's typed account data from the server session.
 * The constructor wires an AccountProvider to a WargAccountSource over the SessionProvider. The
 * test initializes the session, answers the outgoing RequestAccount with an AccountInfo message,
 * and reads data objects back from the account. A later AccountPropertiesUpdated message changes
 * one attribute in place, and a disconnect clears the initialized state.
 */
using System;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.league;
using phoenix.data.social;
using phoenix.profile;
using phoenix.totems;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Model
{
    public class AccountTests : TestEngine
    {
        readonly SessionProvider session;
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly AccountProvider account;

        public AccountTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            account.SetSource(new WargAccountSource(account, session));
        }

        /// <summary>
        /// Builds one attribute entry as JSON text. The definition's key is spliced in as it
        /// stands, without quotes, while the value is quoted, so a value holding a quote or
        /// backslash would break the message.
        /// </summary>
        static string attribute(AttributeDefinition<string> definition, string value)
        {
            return "{\"name\":" + definition.Key + ",\"value\":\"" + value + "\"}";
        }

        [Fact]
        public void TheAccountLoadsFromTheSessionIntoTheGamesAccountData()
        {
            // Before the session is initialized, a frame leaves the account uninitialized with
            // nothing queued to send.
            EngineLoop.Frame();
            Assert.False(account.Initialized);
            string json;
            Assert.False(wargSession.TryTakeOutgoing(out json));

            // This option feeds the grant time checked below: the number of days added to the
            // granted time stamp.
            wargSession.Options["daysBetweenThemeDeckGrants"] = "2";
            session.Initialize(wargSession);
            EngineLoop.Frame();
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Equal("RequestAccount", (string)JObject.Parse(json)["type"]);

            // A fresh GUID on each run makes the totem check depend on this message rather than on
            // a fixed value.
            var doodad = Guid.NewGuid().ToString();
            wargSession.Receive("{\"type\":\"AccountInfo\",\"account\":{\"accountID\":\"1001\",\"username\":\"ada@example.com\",\"attributes\":[" +
                attribute(PhoenixAttributes.ScreenName, "Ada") + "," + attribute(PhoenixAttributes.ScreenNameID, "4242") + "," +
                "{\"name\":" + PhoenixAttributes.GuestAccount.Key + ",\"value\":true}," +
                "{\"name\":" + PhoenixAttributes.ConstructedLeagueScore.Key + ",\"value\":1350}," +
                "{\"name\":" + PhoenixAttributes.DailyThemeDeckQuestGrant.Key + ",\"value\":1000}," +
                "{\"name\":" + PhoenixAttributes.PlayerDoodad.Key + ",\"value\":\"" + doodad + "\"}]}}");
            EngineLoop.Frame();

            Assert.True(account.Initialized);
            Assert.Equal("1001", account.Account.AccountID.ToString());
            var screenName = account.Account.GetOne<ScreenNameData>();
            Assert.Equal("Ada", screenName.ScreenName);
            Assert.Equal("4242", screenName.ScreenNameId);
            Assert.True(account.Account.GetOne<GuestData>().IsGuest);
            Assert.Equal(1350, account.Account.GetOne<LeagueData>().Score);
            // No season attribute is sent, so the league data's season stays null.
            Assert.Null(account.Account.GetOne<LeagueData>().Season);
            Assert.Equal(doodad, account.Account.GetOne<TotemData>().TotemID.ToString());
            var grant = account.Account.GetOne<ThemeDeckData>().NextThemeDeckGrantTime;
            // Worked: 1000 + 2 × 86,400,000 ms = 1000 + 172,800,000 = 172,801,000 ms.
            Assert.Equal(1000 + (long)TimeSpan.FromDays(2).TotalMilliseconds, grant.Milliseconds);

            // The update must change the existing data object in place. Its version rises and
            // GetOne returns the same instance, so anyone holding it sees the new name.
            var version = screenName.Version;
            wargSession.Receive("{\"type\":\"AccountPropertiesUpdated\",\"attributes\":[" + attribute(PhoenixAttributes.ScreenName, "Ada L.") + "]}");
            EngineLoop.Frame();
            Assert.Equal("Ada L.", account.Account.GetOne<ScreenNameData>().ScreenName);
            Assert.True(screenName.Version > version);
            Assert.Same(screenName, account.Account.GetOne<ScreenNameData>());

            // Disconnecting alone, with no frame stepped, is enough to clear the initialized flag.
            wargSession.Disconnect(WargSession.DisconnectReasons.SERVER_SHUTDOWN);
            Assert.False(account.Initialized);
        }
    }
}
