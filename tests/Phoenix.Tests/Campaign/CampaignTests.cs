/*
 * Checks the advanced campaign's node data from the server through to the map, and how long the
 * campaign context lasts. The first test starts local platform and gateway servers, logs in, and
 * fills one node collection from MicroCampaignStatus messages. It keeps only the tutorial's nodes
 * and replaces any older copy of a node. It then checks the chapters, node order, availability,
 * selection rules and node details, and binds the collection and two nodes to
 * SubscriptionProviders to check the map's renderers. finally stops the servers and resets the
 * token and preferences even when an assertion fails. The second test needs no server: it follows
 * the context from creation through scene loads until Landing ends it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign.messages;
using phoenix.advancedCampaign.subscribers;
using phoenix.attributes;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data.audio;
using phoenix.data.context;
using phoenix.enums;
using phoenix.login.commands;
using phoenix.preferences;
using Phoenix.Tests.UI;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Campaign
{
    /// The advanced campaign's data: the nodes the server sends, sorted into chapters, shown by the map's renderers,
    /// and the context kept while the player is in the campaign.
    public class CampaignTests : UiTest
    {
        /// <summary>
        /// The tutorial campaign: the only one whose nodes are kept, and the campaign the context
        /// test creates.
        /// </summary>
        const string Tutorial = "cb52ce9a-86f2-4840-a82a-35444d73bd23";

        [Fact]
        public void TheServersNodesFillTheCampaignsChaptersInOrderAndTheMapShowsThem()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            var platform = new Platform(accounts);
            // Port 0 lets the system choose a free port; platform.Url and gateway.Port give the
            // chosen addresses to the client.
            platform.Start("http://127.0.0.1:0").Wait();
            var gateway = new Gateway(accounts, data);
            Campaigns.Answer(gateway);
            gateway.Start(0);
            try
            {
                // Points the platform provider at this run's platform, with no stored token left
                // from an earlier test.
                Prefs.Reset();
                Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
                PlatformProvider.ClearToken();
                Create<PlatformProvider>();
                var session = Create<SessionProvider>();
                var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
                var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
                var connection = new AsyncConnection(connector);
                Run(new Connect(connection, connector));
                Run(new Authenticate(connection, "alice", "wonderland"));
                session.Initialize(connection.Session);

                // As the campaign provider takes each status: the node replaces its older copy in its campaign.
                var campaign = new DataComposition(new AdvancedCampaignNodeData());
                // The collection sorts the nodes it is given into chapters; the composition around
                // it is what the map renderers below read.
                var chapters = campaign.GetOne<AdvancedCampaignNodeData>();
                int statuses = 0;
                // The listener is added before any request is written, so no status can arrive
                // unheard.
                session.AddListener<MicroCampaignStatus>(msg =>
                {
                    // Keeps only nodes whose parent campaign attribute is the tutorial.
                    foreach (var node in msg.Nodes.Where(n => n.Attributes.GetAttribute<CampaignID>(PhoenixAttributes.MicroCampaignParent).Value == new CampaignID(Tutorial)))
                    {
                        chapters.RemoveMatchingNode(node);
                        chapters.AddNode(node);
                    }
                    statuses++;
                });
                // The status is asked for twice, so the same nodes arrive twice; the checks below
                // (2 chapters, 2 nodes in chapter 0) show that the replace step keeps duplicates
                // out.
                session.WriteSimpleMessage("MicroCampaignGetStatus");
                session.WriteSimpleMessage("MicroCampaignGetStatus");
                // statuses counts messages rather than nodes, so the wait ends once both answers
                // have been handled.
                Assert.True(EngineLoop.RunUntil(() => statuses >= 2, 5f), "the campaign status did not come");

                // Chapter 0 holds the nodes with indices 1 and 2, in that order; chapter 2 lies
                // past the end, so it gives null rather than an empty list.
                Assert.Equal(2, chapters.ChapterCount);
                var first = chapters.GetNodesForChapter(0);
                Assert.Equal(new[] { 1, 2 }, first.Select(n => n.GetOne<NodeData>().NodeIndex));
                // Chapter 0 is the first available chapter, and no chapter counts as completed.
                Assert.Equal(0, chapters.GetFirstAvailableChapterIndex());
                Assert.Equal(0, chapters.GetCompletedChapterCount());
                Assert.Null(chapters.GetNodesForChapter(2));

                // The first available node is the second node of chapter 0 (index 2), the boss,
                // because the intro before it is already complete.
                var boss = chapters.GetFirstAvailableNode();
                Assert.Same(first[1], boss);
                Assert.Equal(new SolitaireID("123805c6-0000-4000-8000-000000000002"), boss.GetOne<NodeData>().SolitaireID);
                Assert.Equal(50, boss.GetOne<NodeData>().Rewards.First().RewardAmount);
                Assert.Null(chapters.GetPreviouslyCompletedNode());

                var intro = first[0];
                // The intro is a complete movie node with a voice-over audio item; the boss has no
                // audio item at all.
                Assert.True(intro.GetOne<IsCompleteData>().IsComplete);
                Assert.Equal("intro", intro.GetOne<CampaignNodePlayData>().MovieToPlay);
                Assert.Equal("vo.intro", intro.GetOne<AudioItemData>().AudioItemID);
                Assert.False(boss.Has<AudioItemData>());
                // IsSelectableNode's flag decides whether the complete intro counts: true accepts
                // it and false does not.
                Assert.True(AdvancedCampaignNodeData.IsSelectableNode(intro, true));
                Assert.False(AdvancedCampaignNodeData.IsSelectableNode(intro, false));
                Assert.Equal(OpponentStatus.Locked, chapters.GetNodesForChapter(1)[0].GetOne<NodeData>().Status);
                int chapter;
                DataComposition selectable;
                // Chapter 1 holds only a locked node, so nothing is found even with the flag set
                // to true; chapter 0 with false passes over the complete intro and returns the
                // boss through selectable.
                Assert.False(chapters.ChapterHasValidSelectableNode(1, true, out chapter, out selectable));
                Assert.True(chapters.ChapterHasValidSelectableNode(0, false, out chapter, out selectable));
                Assert.Same(boss, selectable);

                // The map: one pip per chapter, the chapter-complete mark, the boss' power shown only when it has one.
                var map = Create<SubscriptionProvider>("map");
                map.Data = campaign;
                // Three pips for a campaign with two chapters, so the test can see the third pip
                // left off.
                var pips = new[] { new GameObject("pip1"), new GameObject("pip2"), new GameObject("pip3") };
                Set(map.gameObject.AddComponent<CampaignChapterPipCountRenderer>(), "campaignChapterPips", pips);
                var mark = new GameObject("complete");
                Set(map.gameObject.AddComponent<SetActiveFromCampaignChapterComplete>(), "gameObjects", new[] { mark });
                var bossView = Create<SubscriptionProvider>("boss");
                bossView.Data = boss;
                var power = new GameObject("power");
                // Each AdvancedCampaignBossPower sits under its own node's provider: the boss's
                // copy checks a node that has a power, and the intro's copy checks one without.
                power.transform.SetParent(bossView.transform);
                power.AddComponent<AdvancedCampaignBossPower>();
                var introView = Create<SubscriptionProvider>("intro");
                introView.Data = intro;
                var noPower = new GameObject("noPower");
                noPower.transform.SetParent(introView.transform);
                noPower.AddComponent<AdvancedCampaignBossPower>();
                EngineLoop.Frame();

                // Two chapters switch on pip1 and pip2 only; the complete mark stays off because
                // no chapter is complete; the power shows for the boss and not for the intro.
                Assert.Equal(new[] { true, true, false }, pips.Select(p => p.activeSelf));
                Assert.False(mark.activeSelf);
                Assert.True(power.activeSelf);
                Assert.False(noPower.activeSelf);
            }
            finally
            {
                gateway.Stop();
                platform.Stop().Wait();
                PlatformProvider.ClearToken();
                Prefs.Reset();
            }
        }

        [Fact]
        public void TheCampaignContextLastsWhileThePlayerIsInTheCampaign()
        {
            // Clears contexts from earlier tests, so that the lookups by name below find only this
            // one.
            ContextObjectUtil.RemoveAllContexts();
            SceneManager.LoadScene("CampaignSelect");
            EngineLoop.Frame();
            var create = new CreateAdvancedCampaignContext(new CampaignID(Tutorial));
            CommandUtil.Execute(create);
            EngineLoop.Frame();
            var context = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>(CreateAdvancedCampaignContext.AdvancedCampaignContextName);
            Assert.Equal(new CampaignID(Tutorial), context.CampaignID);

            SceneManager.LoadScene("AdvancedCampaign");
            EngineLoop.Frame();
            SceneManager.LoadScene("Playmat");
            EngineLoop.Frame();
            // Two frames after Playmat loads, the context must still exist and the command must
            // still be running, because playing a match does not leave the campaign.
            EngineLoop.Frame();
            Assert.True(ContextObjectUtil.HasContextObject("AdvancedCampaignContext"));
            Assert.False(create.Completed);

            SceneManager.LoadScene("Landing");
            // Loading Landing ends the command within 2f, and the context is removed with it.
            Assert.True(EngineLoop.RunUntil(() => create.Completed, 2f));
            Assert.False(ContextObjectUtil.HasContextObject("AdvancedCampaignContext"));
        }
    }
}
