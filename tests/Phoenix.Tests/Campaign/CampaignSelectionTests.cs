/*
 * Checks which chapter and node the campaign screen opens on, and how long the campaign select
 * context lasts, with no server involved. The constructor builds the session, account, archetype,
 * notification, command and campaign providers and keeps them across scene loads. It then
 * registers one in-memory node collection as the campaign's map data. Tests write node statuses
 * into that collection with status and create the campaign context with enter. They read the
 * screen's opening chapter and node with opened, which builds a fresh state provider for each read
 * so that the read reflects the current nodes and context.
 */
using phoenix.advancedCampaign;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign.messages;
using phoenix.attributes;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.notifications;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Campaign
{
    /// Where the campaign screen opens (CurrentCampaignStateProvider with AdvancedCampaignContext's initial selection),
    /// and the campaign select's context (CreateCampaignSelectContext).
    public class CampaignSelectionTests : TestEngine
    {
        /// <summary>
        /// The campaign under which the node collection is registered, and the value every node's
        /// campaign attribute carries, so the nodes, the provider and the context all refer to one
        /// campaign.
        /// </summary>
        static readonly CampaignID Campaign = new CampaignID("c0000000-0000-4000-8000-000000000001");
        /// <summary>
        /// Node IDs that are reused across statuses; calling status again with the same ID replaces
        /// that node instead of adding a second one.
        /// </summary>
        const string N1 = "7d1e0000-0000-4000-8000-000000000001", N2 = "7d1e0000-0000-4000-8000-000000000002", N3 = "7d1e0000-0000-4000-8000-000000000003";

        /// <summary>
        /// The node collection that status edits, that find searches and that the campaign provider
        /// hands to the screen.
        /// </summary>
        readonly AdvancedCampaignNodeData nodes = new AdvancedCampaignNodeData();

        public CampaignSelectionTests()
        {
            // Clears contexts left by an earlier test, so that lookups by name find only the ones
            // this test creates.
            ContextObjectUtil.RemoveAllContexts();
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            session.Initialize(new AsyncWargSession());
            var accounts = Create<AccountProvider>();
            accounts.SetFactory(new PhoenixAccount());
            accounts.Set(new SerializableAccount { AccountID = new AccountID("1001"), Username = "ada@example.com" });
            Create<Archetypes>();
            Create<PhoenixNotificationProvider>();
            Create<CommandExecutor>();
            var campaigns = Create<AdvancedCampaignProvider>();
            // Marks every behaviour created so far to be kept across scene loads, so the LoadScene
            // calls in the tests do not destroy the providers.
            foreach (var kept in Object.FindObjectsOfType<MonoBehaviour>()) Object.DontDestroyOnLoad(kept.gameObject);
            EngineLoop.Frame();
            // Wraps the shared collection in a DataComposition and puts it in the provider for
            // Campaign, so the screen reads the same nodes that status changes.
            MapProviders.Put(campaigns, Campaign, new DataComposition(nodes));
        }

        /// A node as the server's MicroCampaignStatus tells it; it replaces the older copy, as the provider does.
        void status(string id, string status, int chapter, int index, bool replayable = false)
        {
            // Builds the node from JSON shaped like a server status; its numbered attributes carry
            // the campaign ID, the chapter, the index within the chapter and the replayable flag.
            var node = JsonFx.Json.JsonReader.Deserialize<MicroCampaignDisplayNodeData>(
                "{\"id\":\"" + id + "\",\"status\":\"" + status + "\",\"attributes\":[{\"name\":230,\"value\":\"" + Campaign +
                "\"},{\"name\":179,\"value\":" + chapter + "},{\"name\":181,\"value\":" + index + "},{\"name\":210,\"value\":" +
                (replayable ? "true" : "false") + "}]}");
            // Removing the matching node first means that a repeated ID, for example N2 going from
            // Available to Complete, leaves one node in its chapter rather than two.
            nodes.RemoveMatchingNode(node);
            nodes.AddNode(node);
        }

        AdvancedCampaignContext enter()
        {
            SceneManager.LoadScene("AdvancedCampaign");
            EngineLoop.Frame();
            // Creates the context from inside the campaign screen's scene and returns it by its
            // object name; the tests then set LastPlayedChapter, LastPlayedNode and WonMatch on it
            // directly.
            CommandUtil.Execute(new CreateAdvancedCampaignContext(Campaign));
            return ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");
        }

        /// The campaign screen's state object: the chapter and node it opens on.
        (int, DataComposition) opened()
        {
            // A new provider on each call, so its selection is worked out from the nodes and
            // context as they are at that moment; it is destroyed after being read so that later
            // calls do not leave several running.
            var view = Create<CurrentCampaignStateProvider>();
            EngineLoop.Frame();
            var data = view.Provider.Data;
            Object.Destroy(view.gameObject);
            // Pairs the selected chapter (SelectedData<int>) with the selected node
            // (SelectedData), so the tests can compare both at once as a tuple.
            return (data.GetOne<SelectedData<int>>().Selected, data.GetOne<SelectedData>().Selected);
        }

        DataComposition find(int chapter, string id)
        {
            // Matches on NodeData's node ID, which means the expected value is the very instance
            // the provider holds; gives null when no node in the chapter has that ID.
            foreach (var node in nodes.GetNodesForChapter(chapter))
            {
                if (node.GetOne<NodeData>().Node == new CampaignID(id)) return node;
            }
            return null;
        }

        [Fact]
        public void TheScreenOpensOnTheFirstAvailableNodeThenOnTheNodeLastPlayedUntilItIsWon()
        {
            // Chapter 0 holds N1 (complete) and N2 (available), and chapter 1 holds N3 (locked),
            // so N2 is the first available node and the screen opens on (0, N2).
            status(N1, "Complete", 0, 1);
            status(N2, "Available", 0, 2);
            status(N3, "Locked", 1, 1);
            var context = enter();
            Assert.Equal((0, find(0, N2)), opened());

            // lost: the server's status rebuilds the node; the screen opens on it again
            context.LastPlayedChapter = 0;
            context.LastPlayedNode = find(0, N2);
            context.WonMatch = false;
            // Replaces N2 with a new instance after LastPlayedNode has been set to the old one;
            // the expected value found below is the rebuilt node, not the stored one.
            status(N2, "Available", 0, 2);
            Assert.Equal((0, find(0, N2)), opened());

            // won: on to the next available node, in the next chapter
            status(N2, "Complete", 0, 2);
            status(N3, "Available", 1, 1);
            // With N2 now complete, N3 available in chapter 1 and the match won, the screen moves
            // past the last played node and opens on (1, N3).
            context.WonMatch = true;
            Assert.Equal((1, find(1, N3)), opened());
        }

        [Fact]
        public void WithNothingLeftToPlayTheScreenOpensOnAReplayableNodeOrNone()
        {
            // Both nodes are complete, so nothing is left to play; only N1 is replayable.
            status(N1, "Complete", 0, 1, replayable: true);
            status(N3, "Complete", 1, 1);
            var context = enter();
            // With no last played node, the screen opens on chapter 1 and selects no node.
            Assert.Equal((1, (DataComposition)null), opened());

            context.LastPlayedChapter = 0;
            context.LastPlayedNode = find(0, N1);
            context.WonMatch = true;
            // After a won match whose last node is the replayable N1, the screen opens on N1 in
            // chapter 0.
            Assert.Equal((0, find(0, N1)), opened());
        }

        [Fact]
        public void TheCampaignSelectContextLastsUntilThePlayerLeavesTheCampaigns()
        {
            SceneManager.LoadScene("CampaignSelect");
            EngineLoop.Frame();
            var create = new CreateCampaignSelectContext(Campaign);
            CommandUtil.Execute(create);
            Assert.Equal(Campaign, ContextObjectUtil.GetContextObjectByComponent<CampaignSelectContext>("CampaignSelectContext").CampaignID);

            // Loads each scene in turn and requires the context to survive every load; the scene
            // name is passed as the assertion message, so a failure names the scene.
            foreach (var scene in new[] { "AdvancedCampaign", "GameDeckSelect", "Playmat", "Rewards" })
            {
                SceneManager.LoadScene(scene);
                EngineLoop.Frame();
                EngineLoop.Frame();
                Assert.True(ContextObjectUtil.HasContextObject("CampaignSelectContext"), scene);
            }

            SceneManager.LoadScene("Landing");
            // Loading Landing ends the create command, which is awaited with a limit of 2f; once
            // it has ended, the context must be gone.
            Assert.True(EngineLoop.RunUntil(() => create.Completed, 2f));
            Assert.False(ContextObjectUtil.HasContextObject("CampaignSelectContext"));
        }
    }
}
