/*
 * Runs the client's asynchronous tournament components against a local platform and gateway
 * started for each test, logging in over a socket connection. Each test builds by hand only the
 * objects it needs, such as the buy-in dialog, the tournament scene's provider, buttons and views,
 * setting their private fields through Set. It then runs engine frames until the shown data
 * matches what the gateway answers. Every test calls login first, since it creates the providers
 * these components look up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.basic;
using phoenix.login.commands;
using phoenix.matchmaking;
using phoenix.preferences;
using phoenix.tournament;
using phoenix.tournament.command;
using phoenix.tournament.data;
using phoenix.tournament.subscribers;
using Phoenix.Tests.UI;
using solnerex.core.account;
using solnerex.core.asynctournament;
using solnerex.core.commands;
using solnerex.core.commerce;
using solnerex.core.matchmaking;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.tournament;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Tournament
{
    /// The async tournaments against the game server's stand-in: the buy-in dialog, joining, the tournament's scene,
    /// its leaderboard, the claims, and the phase's countdown.
    public class TournamentTests : UiTest
    {
        static readonly TournamentID Weekly = new TournamentID("weekly-open"), Monthly = new TournamentID("monthly-free"),
            Spring = new TournamentID("spring-preview");

        readonly Platform platform;
        readonly Gateway gateway;
        AsyncTournamentsProvider tournaments;

        public TournamentTests()
        {
            // The platform and the gateway read the same data.json, so their accounts agree.
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            platform.Start("http://127.0.0.1:0").Wait();
            gateway = new Gateway(accounts, data);
            // The store and tournament handlers are added to the gateway before it starts;
            // Start(0) leaves the port open, and the login connects to whatever gateway.Port
            // reports.
            Store.Answer(gateway);
            Tournaments.Answer(gateway);
            gateway.Start(0);
        }

        public override void Dispose()
        {
            // The servers stop first, then the saved token and preferences are cleared, and
            // base.Dispose resets the engine last, so no login is carried into the next test.
            gateway.Stop();
            platform.Stop().Wait();
            PlatformProvider.ClearToken();
            Prefs.Reset();
            base.Dispose();
        }

        /// The player logs in, with the providers of the boot scene that tournaments use.
        void login(string user, string password, string accountID)
        {
            // Preferences are reset and pointed at this test's platform URL, and any saved token
            // is dropped, so the login goes through this platform.
            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            PlatformProvider.ClearToken();
            Create<PlatformProvider>();
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            Create<CommandExecutor>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            tournaments = Create<AsyncTournamentsProvider>();
            var wallet = Create<WalletProvider>();
            wallet.SetSource(new PhoenixWalletSource(session, Create<WalletFactory>()));
            Create<TransitionMutex>();
            // Every MonoBehaviour made so far is kept with DontDestroyOnLoad, so the providers
            // outlive the Landing and Tournaments scene loads that follow.
            foreach (var kept in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) UnityEngine.Object.DontDestroyOnLoad(kept.gameObject);
            EngineLoop.Frame();
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
            var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
            var connection = new AsyncConnection(connector);
            // Connect and Authenticate each run as a coroutine to their end before the session
            // gets the authenticated connection.
            Run(new Connect(connection, connector));
            Run(new Authenticate(connection, user, password));
            session.Initialize(connection.Session);
            account.Set(new SerializableAccount { AccountID = new AccountID(accountID), Username = user });
            // The wallet source was set before the session was up, so it asked for nothing;
            // Request sends the wallet query now.
            wallet.Request();
            SceneManager.LoadScene("Landing");
            EngineLoop.Frame();
            // Each test starts on Landing with the tournament list already loaded.
            Assert.True(EngineLoop.RunUntil(() => tournaments.Initialized, 5f), "no tournaments came");
        }

        /// The buy-in dialog's objects, as its prefab holds them.
        UpdateTournamentBuyInDataFromSelected buyInDialog(out SubscriptionProvider shown)
        {
            var dialog = new GameObject("TournamentBuyIn");
            // The dialog stays inactive while its components are added and wired, so their enable
            // code runs only at SetActive(true), with every field set.
            dialog.SetActive(false);
            // This flag makes the dialog also fetch run counts, which RunsCountLookup is checked
            // against below.
            Set(dialog.AddComponent<RequestTournamentDataOnStart>(), "getRunCountDataOnInitialize", true);
            var selected = dialog.AddComponent<UpdateTournamentBuyInDataFromSelected>();
            shown = dialog.AddComponent<SubscriptionProvider>();
            var onEnable = dialog.AddComponent<DisplayTournamentBuyinOnEnable>();
            Set(onEnable, "handleDisplayedTournamentData", selected);
            Set(onEnable, "buyInAnimator", dialog.AddComponent<Animator>());
            Set(onEnable, "tournamentProvider", shown);
            dialog.SetActive(true);
            return selected;
        }

        /// Opens the tournament as its button does, and builds the Tournaments scene's data provider once it loads.
        SubscriptionProvider openTournament(TournamentID id)
        {
            SubscriptionProvider scene = null;
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> loaded = (s, mode) =>
            {
                // Other scene loads are ignored; scene stays null until Tournaments loads, which
                // the wait below relies on.
                if (s.name != "Tournaments") return;
                var go = new GameObject("TournamentScene");
                // As with the dialog, the object stays inactive until the animator field is set.
                go.SetActive(false);
                scene = go.AddComponent<SubscriptionProvider>();
                Set(go.AddComponent<TournamentSceneDataProvider>(), "backgroundAnimator", go.AddComponent<Animator>());
                go.SetActive(true);
            };
            SceneManager.sceneLoaded += loaded;
            try
            {
                CommandUtil.Execute(new EnterTournament(id));
                Assert.True(EngineLoop.RunUntil(() => scene != null && scene.Data != null, 5f), "the tournament scene got no data");
            }
            finally
            {
                // The handler is removed in finally, so a failed wait does not leave it attached
                // for later scene loads.
                SceneManager.sceneLoaded -= loaded;
            }
            return scene;
        }

        [Fact]
        public void TheBuyInDialogShowsTheTournamentsEnteredAndOpenFirstAndPagesThroughThem()
        {
            login("alice", "wonderland", "1001");
            var selected = buyInDialog(out var shown);
            Assert.True(EngineLoop.RunUntil(() => selected.Initialized, 5f));
            // The entered Weekly tournament is shown first, with its fee of 100 Bux.
            Assert.Equal(Weekly, shown.Data.GetOne<TournamentIDData>().ID);
            Assert.Equal(100, shown.Data.GetOne<TournamentBuyInData>().EntryFees[CurrencyTypes.PhoenixBux]);
            Assert.Equal(new[] { Weekly, Spring, Monthly }, selected.GetComponent<RequestTournamentDataOnStart>().SortedTournaments.Select(t => t.ID));
            Assert.Equal(1, selected.GetComponent<RequestTournamentDataOnStart>().RunsCountLookup[Monthly]);
            Assert.False(selected.CanPageLeft());

            // Moving two from index 0 reaches Monthly, the last of the three, so paging right is
            // no longer possible, as paging left was not at the first.
            selected.CurrentlyDisplayedTournamentIndex += 2;
            Assert.True(EngineLoop.RunUntil(() => shown.Data.GetOne<TournamentIDData>().ID == Monthly, 5f));
            Assert.Equal(1, shown.Data.GetOne<TournamentRunData>().RunsStarted);
            Assert.False(selected.CanPageRight());
        }

        [Fact]
        public void BuyingInPaysTheFeeJoinsAndOpensTheTournament()
        {
            login("alice", "wonderland", "1001");
            var selected = buyInDialog(out var shown);
            Assert.True(EngineLoop.RunUntil(() => selected.Initialized, 5f));
            var button = new GameObject("BuyIn", typeof(Button)).AddComponent<TournamentBuyInButton>();
            button.transform.SetParent(shown.transform);
            EngineLoop.Frame();
            // currencyType picks which currency pays the fee.
            Set(button, "currencyType", CurrencyTypes.PhoenixBux);
            var wallet = UnityEngine.Object.FindObjectOfType<WalletProvider>();
            // The wallet holds 250 Bux before buying in; after it holds 150, the 100 fee shown in
            // the dialog taken off.
            Assert.True(EngineLoop.RunUntil(() => wallet.Get((int)CurrencyTypes.PhoenixBux).GetValue() == 250, 5f));

            button.BuyIn();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Tournaments", 5f), "the tournament did not open");
            Assert.True(tournaments.IsParticipating(Weekly));
            Assert.Equal(150, wallet.Get((int)CurrencyTypes.PhoenixBux).GetValue());
            // Opening the tournament leaves a TournamentContext naming Weekly.
            Assert.Equal(Weekly, phoenix.command.ContextObjectUtil.GetContextObjectByComponent<TournamentContext>("TournamentContext").TournamentID);
        }

        [Fact]
        public void WithTooFewGemsBuyingInSuggestsGemsInsteadOfJoining()
        {
            login("alice", "wonderland", "1001");
            Create<phoenix.analytics.PerformanceMetrics>();
            new GameObject("AppPersistenceObject").AddComponent<phoenix.commerce.external.googleStore.GoogleIABProvider>();
            var suggestion = Create<phoenix.commerce.external.GoToExternalProductSuggestion>();
            var selected = buyInDialog(out var shown);
            Assert.True(EngineLoop.RunUntil(() => selected.Initialized, 5f));
            var button = new GameObject("BuyIn", typeof(Button)).AddComponent<TournamentBuyInButton>();
            button.transform.SetParent(shown.transform);
            Set(button, "currencyType", CurrencyTypes.RealCurrency);
            EngineLoop.Frame();

            // Paying in RealCurrency does not join: the suggestion ends with ProductValue 50, the
            // player is not participating, the button is usable again and the scene stays Landing.
            button.BuyIn();
            // No condition marks the end here, so a fixed run of ten frames comes before the
            // checks.
            for (int i = 0; i < 10; i++) EngineLoop.Frame();
            Assert.Equal(50, suggestion.ProductValue);
            Assert.False(tournaments.IsParticipating(Weekly));
            Assert.True(button.GetComponent<Button>().interactable);
            Assert.Equal("Landing", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheBuyInShowsTheTournamentsExtendedDetailsAndItsWebPageLink()
        {
            login("alice", "wonderland", "1001");
            var selected = buyInDialog(out var shown);
            Assert.True(EngineLoop.RunUntil(() => selected.Initialized, 5f));
            var details = new GameObject("details").AddComponent<TournamentBuyInDetailsRenderer>();
            details.transform.SetParent(shown.transform);
            var link = new GameObject("link");
            var url = new GameObject("url").AddComponent<SetActiveFromHaveTournamentURL>();
            url.transform.SetParent(shown.transform);
            Set(url, "objectsToSetActive", new[] { link });
            // Two frames let the renderer and the link toggle read the shown tournament before the
            // checks.
            EngineLoop.Frame();
            EngineLoop.Frame();

            Assert.True(details.HasDetails);
            // The renderer's panel, read through its private instance field, carries the localized
            // details description.
            var panel = (SubscriptionProvider)Get(details, "instance");
            Assert.Equal(L.LT("event.weekly.description.details"), panel.Data.GetOne<BasicDescription>().Description);
            Assert.True(link.activeSelf);

            // In the sorted order index 1 is Spring, which has no web page, so the link object is
            // turned off.
            selected.CurrentlyDisplayedTournamentIndex = 1; // spring: no web page
            Assert.True(EngineLoop.RunUntil(() => !link.activeSelf, 5f));
        }

        [Fact]
        public void TheTournamentSceneShowsTheRunsProgressRankAndRecentGames()
        {
            login("bob", "builder", "1002");
            var scene = openTournament(Weekly);
            var win = new GameObject("win", typeof(Animator));
            win.AddComponent<solnerex.core.ui.ugui.tooltips.StringTooltipSource>();
            // Win and loss are two templates told apart by name; the history instantiates one per
            // game, so each pip's name ends in (Clone).
            var loss = UnityEngine.Object.Instantiate(win);
            loss.name = "loss";
            var pips = new GameObject("pips").AddComponent<DisplayTournamentGameHistory>();
            Set(pips, "pipWin", win);
            Set(pips, "pipLoss", loss);
            var rank = new GameObject("rank").AddComponent<DisplayTournamentRankInfo>();
            Set(rank, "textRank", rank.gameObject.AddComponent<Text>());
            Set(rank, "rankObject", rank.gameObject);
            // Each view gets the scene's data straight through its own SubscriptionProvider.
            foreach (var view in new Component[] { pips, rank }) view.gameObject.AddComponent<SubscriptionProvider>().Data = scene.Data;
            EngineLoop.Frame();

            var progress = scene.Data.GetOne<TournamentProgressData>();
            Assert.Equal(2, progress.Wins);
            Assert.Equal(1, progress.Losses);
            // The run has two wins and one loss and rank 1; the history shows three games, win,
            // loss, win, each pip's tooltip holding the opponent's name.
            Assert.Equal("1", rank.GetComponent<Text>().text);
            var tips = pips.GetComponentsInChildren<solnerex.core.ui.ugui.tooltips.StringTooltipSource>();
            Assert.Equal(new[] { "erin", "dave", "carol" }, tips.Select(t => t.TooltipString));
            Assert.Equal(new[] { "win(Clone)", "loss(Clone)", "win(Clone)" }, tips.Select(t => t.name));
        }

        [Fact]
        public void TheLeaderboardListsTheTopPlayersAndThePlayersOwnRank()
        {
            login("alice", "wonderland", "1001");
            var scene = openTournament(Monthly);
            var list = new GameObject("standings", typeof(SubscriptionProvider)).AddComponent<InstantiateTournamentStandingsList>();
            var row = new GameObject("row", typeof(SubscriptionProvider));
            // The row prefab is an inactive object with a SubscriptionProvider; the list makes one
            // child of it per standing and sets its Data.
            row.SetActive(false);
            Set(list, "prefab", row.GetComponent<SubscriptionProvider>());
            var query = new GameObject("query").AddComponent<GetTournamentStandingsOnEnable>();
            query.transform.SetParent(scene.transform);
            // The query's results go into the list's provider.
            Set(query, "leaderboardProvider", list.GetComponent<SubscriptionProvider>());

            Assert.True(EngineLoop.RunUntil(() => list.transform.childCount == 3, 5f), "no standings were listed");
            // Only direct children of the list are taken, inactive ones included, so nested
            // providers are left out.
            var rows = list.GetComponentsInChildren<SubscriptionProvider>(true).Where(p => p.transform.parent == list.transform).Select(p => p.Data).ToList();
            Assert.Equal(new[] { "bob", "alice", "dave" }, rows.Select(d => d.GetOne<solnerex.core.data.composition.BasicName>().Name));
            // The rows come in rank order, 1 to 3.
            Assert.Equal(new[] { 1, 2, 3 }, rows.Select(d => d.GetOne<phoenix.leaderboards.composition.LeaderboardRankData>().Rank));
            Assert.Equal(1, scene.Data.GetOne<TournamentRankData>().PlayerRank);
        }

        [Fact]
        public void ClaimingAResolvedTournamentsLeaderboardPrizeOnceShowsTheRewards()
        {
            login("alice", "wonderland", "1001");
            var scene = openTournament(Monthly);
            var claim = new GameObject("claim", typeof(Button)).AddComponent<ClaimTournamentRewardOnSelect>();
            claim.transform.SetParent(scene.transform);
            EngineLoop.Frame();
            // Monthly is resolved for this player, so its leaderboard data shows rewards available
            // before the claim.
            Assert.True(scene.Data.GetOne<TournamentLeaderboardData>().HaveLeaderboardRewardsAvailable);

            claim.Event_ClaimRewards();
            // The claim both marks the prize claimed and presents a rewards context.
            Assert.True(EngineLoop.RunUntil(() => tournaments.HasClaimedLeaderboardRewards(Monthly), 5f), "the prize was not claimed");
            Assert.True(EngineLoop.RunUntil(() => phoenix.command.ContextObjectUtil.HasContextObject(phoenix.rewards.commands.PresentRewardsToPlayer.ContextName), 5f));
            var rewards = phoenix.command.ContextObjectUtil.GetContextObjectByComponent<phoenix.data.context.RewardsContainerContext>(
                phoenix.rewards.commands.PresentRewardsToPlayer.ContextName).iCanHasRewards.Rewards;
            Assert.Equal(100, ((phoenix.data.rewards.PhoenixCurrencyReward)rewards.Single()).RewardAmount);
            // One currency reward of 100, and the wallet ends at 350: the 250 held at login plus
            // the 100.
            Assert.Equal(350, UnityEngine.Object.FindObjectOfType<WalletProvider>().Get((int)CurrencyTypes.PhoenixBux).GetValue()); // paid in
        }

        [Fact]
        public void ResigningARunEndsItAndClaimsThePrizeOfItsWins()
        {
            login("bob", "builder", "1002");
            var scene = openTournament(Weekly);
            var claim = new GameObject("claim", typeof(Button)).AddComponent<ClaimTournamentRewardOnSelect>();
            claim.transform.SetParent(scene.transform);
            EngineLoop.Frame();

            // Completing the run ends participation and claims the prize for its wins: one reward
            // of 50, with the wallet at 50 afterwards.
            claim.Event_CompleteRunAndClaimRewards();
            Assert.True(EngineLoop.RunUntil(() => !tournaments.IsParticipating(Weekly), 5f), "the run did not end");
            Assert.True(EngineLoop.RunUntil(() => phoenix.command.ContextObjectUtil.HasContextObject(phoenix.rewards.commands.PresentRewardsToPlayer.ContextName), 5f));
            var rewards = phoenix.command.ContextObjectUtil.GetContextObjectByComponent<phoenix.data.context.RewardsContainerContext>(
                phoenix.rewards.commands.PresentRewardsToPlayer.ContextName).iCanHasRewards.Rewards;
            Assert.Equal(50, ((phoenix.data.rewards.PhoenixCurrencyReward)rewards.Single()).RewardAmount);
            Assert.Equal(50, UnityEngine.Object.FindObjectOfType<WalletProvider>().Get((int)CurrencyTypes.PhoenixBux).GetValue());
        }

        [Fact]
        public void TheCountdownShowsWhenTheOpenTournamentsEntryCloses()
        {
            login("alice", "wonderland", "1001");
            var selected = buyInDialog(out var shown);
            Assert.True(EngineLoop.RunUntil(() => selected.Initialized, 5f));
            var time = new GameObject("time").AddComponent<DisplayTournamentTimeInfo>();
            time.transform.SetParent(shown.transform);
            // Both Text fields are set before the frames run, so the view writes the phase label
            // and the remaining time into them.
            Set(time, "timeState", new GameObject("state").AddComponent<Text>());
            Set(time, "timeRemaining", new GameObject("remaining").AddComponent<Text>());
            EngineLoop.Frame();
            EngineLoop.Frame();

            Assert.Equal(L.LT("event.timer.entry_closes_in"), ((Text)Get(time, "timeState")).text);
            // The remaining time starts with 02, the localized days unit and :00; nothing after
            // that is checked.
            Assert.StartsWith("02" + L.LT("event.timer.days") + ":00", ((Text)Get(time, "timeRemaining")).text);
        }

        [Fact]
        public void TheLandingsEventButtonTagsATournamentThePlayerCanEnter()
        {
            login("alice", "wonderland", "1001");
            var switchboard = Create<solnerex.core.switchboard.FeatureSwitchboard>();
            switchboard.Request();
            // The test waits until the feature switchboard is initialized before building the
            // button.
            Assert.True(EngineLoop.RunUntil(() => switchboard.Initialized, 5f));
            var button = new GameObject("EventButton");
            // The button is built inactive and turned on only once newTag and tooltipSource are
            // set, so its setup sees both.
            button.SetActive(false);
            var tag = new GameObject("new");
            tag.SetActive(false);
            var tooltip = button.AddComponent<solnerex.core.ui.ugui.tooltips.StringTooltipSource>();
            Set(button.AddComponent<SetupEventButtonTagAndTooltipDisplay>(), "newTag", tag);
            Set(button.GetComponent<SetupEventButtonTagAndTooltipDisplay>(), "tooltipSource", tooltip);
            button.SetActive(true);
            EngineLoop.Frame();

            // With a tournament open for entry, the new tag shows and the tooltip reads the
            // localized new-available text.
            Assert.True(tag.activeSelf);
            Assert.Equal(L.LT("tooltips.mode.event.newavailable"), tooltip.TooltipString);
        }
    }
}
