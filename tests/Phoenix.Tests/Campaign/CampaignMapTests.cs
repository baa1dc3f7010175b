/*
 * Drives the campaign map's components in a test scene built on one shared node list. The
 * constructor registers the providers, files that node list under the tutorial campaign's id and
 * drains the outbox. Tests add nodes through status, which parses JSON into display nodes and
 * replaces a node already listed under the same id. They build the screen's data with map and look
 * nodes up with find. Each data change is followed by EngineLoop.Frame so subscribers react before
 * the asserts run, and sent reads the session's outgoing queue to check what a button asked of the
 * server.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using phoenix.advancedCampaign;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign.messages;
using phoenix.advancedCampaign.subscribers;
using phoenix.attributes;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.notifications;
using Phoenix.Tests.UI;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.matchmaking;
using solnerex.core.session;
using solnerex.core.ui;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Campaign
{
    /// The campaign map: the node instantiator (one node view a visible node of the selected chapter), the play button
    /// (a node's game asked of the server), and the validators that follow the intro campaigns' progress.
    public class CampaignMapTests : UiTest
    {
        static readonly CampaignID Tutorial = new CampaignID("cb52ce9a-86f2-4840-a82a-35444d73bd23");
        /// <summary>
        /// Node ids for the tests; N4 is only ever used for a node marked invisible.
        /// </summary>
        const string N1 = "7d1e0000-0000-4000-8000-000000000001", N2 = "7d1e0000-0000-4000-8000-000000000002",
            N3 = "7d1e0000-0000-4000-8000-000000000003", N4 = "7d1e0000-0000-4000-8000-000000000004";

        /// <summary>
        /// Session whose outgoing messages stay queued until taken, which lets sent inspect what a
        /// component asked of the server.
        /// </summary>
        readonly AsyncWargSession session = new AsyncWargSession();
        /// <summary>
        /// Shared node list: status writes into it, find and map read from it, and the constructor
        /// files it under the tutorial's id.
        /// </summary>
        readonly AdvancedCampaignNodeData nodes = new AdvancedCampaignNodeData();
        readonly AdvancedCampaignProvider campaigns;

        public CampaignMapTests()
        {
            // Starts with no context objects, so context lookups later in a test see only what
            // that test creates.
            ContextObjectUtil.RemoveAllContexts();
            // Attribute definitions are registered before any provider is created or any node
            // attribute is parsed.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var provider = StartSession(session);
            Create<Archetypes>();
            Create<PhoenixNotificationProvider>();
            Create<MatchmakingProvider>().SetSource(new PhoenixMatchmaking(provider));
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            campaigns = Create<AdvancedCampaignProvider>();
            // Keeps every component created so far across scene loads, so tests that load the
            // AdvancedCampaign scene keep these providers.
            foreach (var kept in Object.FindObjectsOfType<MonoBehaviour>()) Object.DontDestroyOnLoad(kept.gameObject);
            // One frame lets the new components start before the node list is stored in the
            // campaign provider.
            EngineLoop.Frame();
            MapProviders.Put(campaigns, Tutorial, new DataComposition(nodes));
            // Discards every message the start-up queued, so sent only finds what a test itself
            // triggers.
            while (session.TryTakeOutgoing(out _)) { }
        }

        /// <summary>
        /// Adds or replaces a tutorial node from JSON. The campaign id, chapter, index and
        /// invisible flag go in as numbered attributes, and status is the display status text;
        /// status(N1, "Complete", 0, 1) makes N1 the first node of chapter 0.
        /// </summary>
        void status(string id, string status, int chapter, int index, bool invisible = false)
        {
            var node = JsonFx.Json.JsonReader.Deserialize<MicroCampaignDisplayNodeData>(
                "{\"id\":\"" + id + "\",\"status\":\"" + status + "\",\"attributes\":[{\"name\":230,\"value\":\"" + Tutorial +
                "\"},{\"name\":179,\"value\":" + chapter + "},{\"name\":181,\"value\":" + index + "},{\"name\":167,\"value\":" +
                (invisible ? "true" : "false") + "}]}");
            // Removing before adding keeps one entry per node, so status(N2, "Complete", 0, 2)
            // after status(N2, "Available", 0, 2) replaces the earlier node instead of adding a
            // second one.
            nodes.RemoveMatchingNode(node);
            nodes.AddNode(node);
        }

        /// <summary>
        /// First throws when the chapter holds no node with this id, so a node placed in the wrong
        /// chapter fails the test at the lookup.
        /// </summary>
        DataComposition find(int chapter, string id)
        {
            return nodes.GetNodesForChapter(chapter).First(n => n.GetOne<NodeData>().Node == new CampaignID(id));
        }

        /// The campaign screen's data, as CurrentCampaignStateProvider builds it: the campaign, its chapter and node selection.
        DataComposition map(int chapter, DataComposition node)
        {
            // The campaign part wraps the shared node list, so node changes show in every map
            // built from it, while the two selections belong to this map alone.
            var data = new DataComposition(nodes);
            data.Add(new SelectedData<int>(chapter));
            // A null node gives a selection with nothing selected, as the first test's last step
            // uses.
            data.Add(new SelectedData(node));
            return data;
        }

        /// <summary>
        /// Takes messages in order until one of the wanted type turns up and returns it; earlier
        /// messages are dropped, and null comes back once the queue is empty.
        /// </summary>
        JObject sent(string type)
        {
            string json;
            while (session.TryTakeOutgoing(out json))
            {
                var msg = JObject.Parse(json);
                if ((string)msg["type"] == type) return msg;
            }
            return null;
        }

        /// <summary>
        /// N4 is invisible and N3 belongs to chapter 1, so chapter 0 should show N1 then N2, in
        /// index order.
        /// </summary>
        [Fact]
        public void TheMapShowsAViewForEachVisibleNodeOfTheSelectedChapter()
        {
            status(N1, "Complete", 0, 1);
            status(N2, "Available", 0, 2);
            status(N4, "Hidden", 0, 3, invisible: true);
            status(N3, "Locked", 1, 1);
            var data = map(0, find(0, N2));

            var prefab = new GameObject("node").AddComponent<SubscriptionProvider>();
            var screen = Create<SubscriptionProvider>("map");
            // The instantiator on the screen clones the prefab per shown node, and each clone's
            // SubscriptionProvider carries that node's data.
            Set(screen.gameObject.AddComponent<AdvancedCampaignNodeInstantiator>(), "defaultNodePrefab", prefab);
            screen.Data = data;
            EngineLoop.Frame();

            // Child providers other than the screen's own are the node views.
            var shown = screen.GetComponentsInChildren<SubscriptionProvider>().Where(p => p != screen).ToList();
            Assert.Equal(new[] { find(0, N1), find(0, N2) }, shown.Select(p => p.Data));
            // Showing the selected node, N2, also marks it seen.
            Assert.True(find(0, N2).Has<SeenCampaignNodesData>());

            // Changing only the chapter selection rebuilds the views; chapter 1 holds just N3.
            data.GetOne<SelectedData<int>>().Selected = 1;
            EngineLoop.Frame();
            shown = screen.GetComponentsInChildren<SubscriptionProvider>().Where(p => p != screen).ToList();
            Assert.Equal(new[] { find(1, N3) }, shown.Select(p => p.Data));

            screen.Data = map(0, null); // a campaign with no node to select
            EngineLoop.Frame();
            shown = screen.GetComponentsInChildren<SubscriptionProvider>().Where(p => p != screen).ToList();
            Assert.Equal(new[] { find(0, N1), find(0, N2) }, shown.Select(p => p.Data));
        }

        /// <summary>
        /// N2 is available, so the game label shows and the button validates; PlayGame then sends
        /// N2's request and records chapter 0 and N2 in the context.
        /// </summary>
        [Fact]
        public void ANodesPlayButtonAsksTheServerForItsGameAndWaitsWhileMatchmaking()
        {
            status(N1, "Complete", 0, 1);
            status(N2, "Available", 0, 2);
            // The scene and CreateAdvancedCampaignContext supply the context where PlayGame stores
            // the last played chapter and node.
            SceneManager.LoadScene("AdvancedCampaign");
            EngineLoop.Frame();
            CommandUtil.Execute(new CreateAdvancedCampaignContext(Tutorial));
            EngineLoop.Frame();
            var context = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");

            var screen = Create<SubscriptionProvider>("map");
            var button = screen.gameObject.AddComponent<AdvancedCampaignPlayButton>();
            var gameLabel = new GameObject("game");
            var movieLabel = new GameObject("movie");
            Set(button, "playGameLabel", gameLabel);
            Set(button, "playCinematicLabel", movieLabel);
            screen.Data = map(0, find(0, N2));
            EngineLoop.Frame();
            Assert.True(gameLabel.activeSelf);
            Assert.False(movieLabel.activeSelf);
            Assert.True(((ISelectableValidator)button).Validate());

            button.PlayGame();
            // Matchmaking starts over later frames, so the test waits up to two seconds for a
            // current matchmaking entry before reading the outbox.
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<MatchmakingProvider>().Current != null, 2f));
            var request = sent("MicroCampaignPlayGame");
            Assert.NotNull(request);
            Assert.Equal(Tutorial.ToString(), (string)request["campaignID"]);
            Assert.Equal(N2, (string)request["gameToPlay"]);
            Assert.Equal(0, context.LastPlayedChapter);
            Assert.Same(find(0, N2), context.LastPlayedNode);
            // While matchmaking runs, the button no longer validates.
            Assert.False(((ISelectableValidator)button).Validate());
        }

        /// <summary>
        /// While N2 is still available, the validator gives statusToSet (true); once every node is
        /// complete, a new validator gives defaultState (false).
        /// </summary>
        [Fact]
        public void ButtonsGatedOnTheIntroCampaignsFollowTheirProgress()
        {
            status(N1, "Complete", 0, 1);
            status(N2, "Available", 0, 2);
            var during = new GameObject("during").AddComponent<SetStatusFromInCampaign>();
            Set(during, "statusToSet", true);
            Set(during, "defaultState", false);
            EngineLoop.Frame();
            Assert.True(((ISelectableValidator)during).Validate());

            status(N2, "Complete", 0, 2);
            // A second component is created to check the state after N2 is complete.
            var after = new GameObject("after").AddComponent<SetStatusFromInCampaign>();
            Set(after, "statusToSet", true);
            Set(after, "defaultState", false);
            EngineLoop.Frame();
            Assert.False(((ISelectableValidator)after).Validate());
        }
        /// <summary>
        /// Chapter 0 is complete and chapter 1 has an available node, so Increment shows an active
        /// button. Pressing it selects chapter 1 and N3, and the button hides because this campaign
        /// has no chapter after 1.
        /// </summary>
        [Fact]
        public void TheChapterButtonMovesToTheNextChapterOnItsFirstPlayableNode()
        {
            status(N1, "Complete", 0, 1);
            status(N2, "Complete", 0, 2);
            status(N3, "Available", 1, 1);
            SceneManager.LoadScene("AdvancedCampaign");
            EngineLoop.Frame();
            CommandUtil.Execute(new CreateAdvancedCampaignContext(Tutorial));
            EngineLoop.Frame();
            var data = map(0, find(0, N2));
            var screen = Create<SubscriptionProvider>("map");
            var next = new GameObject("next", typeof(Button));
            var change = screen.gameObject.AddComponent<AdvancedCampaignChapterChangeButton>();
            Set(change, "buttonObject", next);
            Set(change, "mode", AdvancedCampaignChapterChangeButton.Mode.Increment);
            screen.Data = data;
            EngineLoop.Frame();
            Assert.True(next.activeSelf && next.GetComponent<Button>().interactable);

            change.ChangeChapter();
            EngineLoop.Frame();
            Assert.Equal(1, data.GetOne<SelectedData<int>>().Selected);
            Assert.Same(find(1, N3), data.GetOne<SelectedData>().Selected);
            Assert.False(next.activeSelf);
        }
        /// <summary>
        /// The item's campaign needs the tutorial completed. While the tutorial is in progress the
        /// animator shows locked and incomplete; once both are complete with AnimateCompletion set,
        /// it shows play and completing, not complete.
        /// </summary>
        [Fact]
        public void ACampaignItemIsLockedUntilItsPrerequisiteIsCompleteThenPlayableThenShowsItsCompletion()
        {
            var second = new CampaignID("c0000000-0000-4000-8000-000000000002");
            var attributes = new MutableAttributes();
            // One attribute names the item's parent campaign, the other the campaign whose
            // completion makes the item playable.
            attributes.Update(new IAttribute[]
            {
                new ReadOnlyAttribute<CampaignID>(PhoenixAttributes.MicroCampaignParent.Key, second, second, null),
                new ReadOnlyAttribute<CampaignID>(PhoenixAttributes.PlayableWhenCampaignCompleted.Key, Tutorial, Tutorial, null),
            });
            var tutorialProgress = new AdvancedCampaignProgressData(CampaignProgressStatus.InProgress);
            // The prerequisite's progress is put in the provider's own tutorial entry, not in the
            // item's data.
            campaigns.All[Tutorial].Add(tutorialProgress);
            var progress = new AdvancedCampaignProgressData(CampaignProgressStatus.InProgress);
            var completion = new AdvancedCampaignAnimateCompletionData(second.ToString());
            var item = Create<SubscriptionProvider>("item");
            var animator = item.gameObject.AddComponent<Animator>();
            item.gameObject.AddComponent<SetupAdvancedCampaignItemAnimator>();
            item.Data = new DataComposition(new CampaignData(attributes), new ProductData(attributes, new ArchetypeID(second.ToString())),
                new AdvancedCampaignNodeData(), progress, completion);
            EngineLoop.Frame();
            Assert.True(animator.GetBool("ContentState_Locked"));
            Assert.False(animator.GetBool("ContentState_Play"));
            Assert.True(animator.GetBool("CompletedState_Incomplete"));

            tutorialProgress.Status = CampaignProgressStatus.Completed;
            // AnimateCompletion set before the status changes makes the completion show as
            // CompletedState_Completing rather than CompletedState_Complete.
            completion.AnimateCompletion = true;
            progress.Status = CampaignProgressStatus.Completed;
            EngineLoop.Frame();
            Assert.True(animator.GetBool("ContentState_Play"));
            Assert.True(animator.GetBool("CompletedState_Completing"));
            Assert.False(animator.GetBool("CompletedState_Complete"));
        }
        /// <summary>
        /// N1 carries a voice line: nothing plays on the frame it is selected, one copy plays
        /// within two seconds, and selecting N2 and then N1 again plays no second copy.
        /// </summary>
        [Fact]
        public void TheSelectedNodesVoiceLinePlaysOnceAfterAShortDelay()
        {
            // Built here rather than through status so the node can carry one more string
            // attribute, the voice line's name.
            var node = JsonFx.Json.JsonReader.Deserialize<MicroCampaignDisplayNodeData>(
                "{\"id\":\"" + N1 + "\",\"status\":\"Complete\",\"attributes\":[{\"name\":230,\"value\":\"" + Tutorial +
                "\"},{\"name\":179,\"value\":0},{\"name\":181,\"value\":1},{\"name\":108,\"value\":\"vo.intro\"}]}");
            nodes.AddNode(node);
            status(N2, "Available", 0, 2);
            SceneManager.LoadScene("AdvancedCampaign");
            EngineLoop.Frame();
            CommandUtil.Execute(new CreateAdvancedCampaignContext(Tutorial));
            EngineLoop.Frame();

            var data = map(0, find(0, N1));
            var screen = Create<SubscriptionProvider>("map");
            screen.gameObject.AddComponent<PlayAudioForCurrentCampaignNodeSelection>();
            screen.Data = data;
            // Counts audio sources named after the voice line under the audio controller as plays.
            System.Func<int> played = () => AudioController.Instance.GetComponentsInChildren<AudioSource>().Count(a => a.name == "vo.intro");
            EngineLoop.Frame();
            Assert.Equal(0, played());
            Assert.True(EngineLoop.RunUntil(() => played() == 1, 2f));

            // a node without a voice line, then the first again: already heard, not replayed
            data.GetOne<SelectedData>().Selected = find(0, N2);
            EngineLoop.Frame();
            data.GetOne<SelectedData>().Selected = find(0, N1);
            // Thirty frames give a delayed replay time to start before the count is checked.
            for (int i = 0; i < 30; i++) EngineLoop.Frame();
            Assert.Equal(1, played());
        }
        /// <summary>
        /// Three campaigns: completed, in progress and unstarted. With a 250-wide screen and
        /// 100-wide items, two items fit on a page, so page one shows the tutorial and fresh and
        /// page two shows done.
        /// </summary>
        [Fact]
        public void TheCampaignSelectListsCampaignsAPageAtATimeWithTheCompletedOnesLast()
        {
            var done = new CampaignID("c0000000-0000-4000-8000-00000000000d");
            var fresh = new CampaignID("c0000000-0000-4000-8000-00000000000f");
            System.Func<CampaignID, CampaignProgressStatus, DataComposition> campaign = (id, progress) => new DataComposition(
                new ProductData(new MutableAttributes(), new ArchetypeID(id.ToString())), new AdvancedCampaignNodeData(),
                new AdvancedCampaignProgressData(progress), new AdvancedCampaignAnimateCompletionData(id.ToString()));
            MapProviders.Put(campaigns, done, campaign(done, CampaignProgressStatus.Completed));
            MapProviders.Put(campaigns, Tutorial, campaign(Tutorial, CampaignProgressStatus.InProgress));
            MapProviders.Put(campaigns, fresh, campaign(fresh, CampaignProgressStatus.Unstarted));
            // Set so the test can check that showing the list clears it.
            campaigns.HaveNewCampaignAvailable = true;

            var prefab = new GameObject("item", typeof(RectTransform));
            prefab.SetActive(false);
            ((RectTransform)prefab.transform).sizeDelta = new Vector2(100, 100);
            var setup = prefab.AddComponent<SetupCampaignItemRendererData>();
            Set(setup, "canvas", prefab.AddComponent<Canvas>());
            Set(setup, "provider", prefab.AddComponent<SubscriptionProvider>());
            var screen = new GameObject("screen", typeof(RectTransform));
            ((RectTransform)screen.transform).sizeDelta = new Vector2(250, 100);
            var list = new GameObject("list", typeof(RectTransform));
            list.transform.SetParent(screen.transform, false);
            list.AddComponent<HorizontalLayoutGroup>();
            var items = list.AddComponent<InstantiateCampaignItems>();
            Set(items, "itemPrefab", prefab);
            EngineLoop.Frame();
            EngineLoop.Frame();

            // Reads each shown item's campaign id back from its ProductData archetype id.
            System.Func<CampaignID[]> shown = () => list.GetComponentsInChildren<SubscriptionProvider>()
                .Select(p => new CampaignID(p.Data.GetOne<ProductData>().ArchetypeID.ToString())).ToArray();
            Assert.Equal(new[] { Tutorial, fresh }, shown());
            Assert.Equal(2, items.PagesLength);
            // Advances to the second page.
            items.Event_IncrementDisplay();
            EngineLoop.Frame();
            Assert.Equal(new[] { done }, shown());

            Assert.False(campaigns.HaveNewCampaignAvailable);
            // All three campaign ids end up in the seen-campaigns preference, a '|'-joined string
            // with three parts.
            Assert.Equal(3, phoenix.preferences.Prefs.Instance.SeenCampaigns.Get().Get().Split('|').Length);
        }
    }
}
