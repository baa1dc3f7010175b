/*
 * Logs in with this test's account, loads its notifications and the card archetypes, and keeps
 * those providers across scene loads. It then runs ShowDesignChanges. A sceneLoaded handler builds
 * the CardChanges scene's objects when that scene loads. The test checks the shown card, its cost
 * hint, the page button and the card slots. It then closes the screen through its ContextAction,
 * waits for the command to end, and asks the server for pending notifications to confirm none
 * remain.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.cardChanges;
using phoenix.context;
using phoenix.data;
using phoenix.network;
using Phoenix.Tests.Quests;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.async;
using solnerex.core.notifications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// After login, ShowDesignChanges shows the cards the server's FullSellbackNotice names in the CardChanges scene
    /// (its DesignChangesProvider, page buttons and close button) and acknowledges the notice once the player closes it.
    public class DesignChangesTests : ServerTest
    {
        [Fact]
        public void TheChangedCardsAreShownWithTheirHintsUntilClosedAndTheNoticeIsAcknowledged()
        {
            var session = Login("judy", "redesign");
            var notifications = Create<Notifications>();
            // Uses AutoAcknowledge as the handler, but the notice is still expected in
            // notifications.All while the screen is open.
            notifications.SetSource(new WargNotificationsSource(session, PhoenixNotificationHandler.AutoAcknowledge));
            var archetypes = Create<Archetypes>();
            archetypes.SetSource(new WargArchetypesSource(session, Object.FindObjectOfType<CommandExecutor>(), new PhoenixArchetypes(), null, 2));
            var mutex = Create<TransitionMutex>();
            var events = Create<EventSystem>();
            events.gameObject.AddComponent<solnerex.core.input.compositeModule.CompositeInputModule>();
            // Kept across scene loads, since the command loads the CardChanges scene.
            foreach (var kept in new Component[] { notifications, archetypes, mutex, events }) Object.DontDestroyOnLoad(kept.gameObject);
            var load = new LoadAsyncData(new List<IAsyncData> { notifications });
            CommandUtil.Execute(load);
            // Waits for both the notification load and the archetypes, which come from their own
            // source.
            Assert.True(EngineLoop.RunUntil(() => load.Completed && archetypes.Initialized, 5f), "the player's data did not load");

            // the CardChanges scene's objects, as its scene file holds them
            GameObject screen = null;
            ArchetypeProvider[] slots = null;
            // Runs on every scene load but builds objects only for CardChanges; screen and slots
            // are captured so the test can reach them afterwards.
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> build = (scene, mode) =>
            {
                if (scene.name != "CardChanges") return;
                screen = new GameObject("changes");
                screen.AddComponent<SubscriptionProvider>();
                screen.AddComponent<DesignChangesProvider>();
                var next = new GameObject("next");
                next.transform.SetParent(screen.transform);
                next.AddComponent<Button>();
                next.AddComponent<DesignChangePageButton>();
                var cards = new GameObject("cards");
                cards.transform.SetParent(screen.transform);
                // Two card slots under a DesignChangeCards, alongside one next-page button.
                slots = new[] { Child<ArchetypeProvider>(cards, "card 1"), Child<ArchetypeProvider>(cards, "card 2") };
                Set(cards.AddComponent<DesignChangeCards>(), "cardProviders", slots);
                // The close action ends the ShowingDesignChanges context; the test triggers it
                // with PerformAction.
                var close = Set(screen.AddComponent<ContextAction>(), "contextName", "ShowingDesignChanges");
                Set(close, "action", ContextAction.ActionType.End);
            };
            SceneManager.sceneLoaded += build;
            try
            {
                var show = new ShowDesignChanges();
                CommandUtil.Execute(show);
                // Waits until the scene has been built and its provider has been given data.
                Assert.True(EngineLoop.RunUntil(() => screen != null && screen.GetComponent<SubscriptionProvider>().Data != null, 5f), "the changes were not shown");
                var design = screen.GetComponent<DesignChangesProvider>().Data;
                var card = Assert.Single(design.ChangedCards); // the hidden card is left out
                Assert.Equal("Ember Scout", card.GetOne<PhoenixCardArchetype>().GetAttribute(phoenix.attributes.PhoenixAttributes.Name).Value.ToString());
                Assert.True(card.GetOne<phoenix.cardChanges.data.DesignChangeHints>().Shown("Cost"));
                EngineLoop.Frame();
                // With a single changed card there is one page only, so the next button is not
                // interactable; the first slot holds the card and the second is switched off.
                Assert.False(screen.GetComponentInChildren<Button>().interactable); // one page: no next page
                Assert.Same(card, slots[0].Data);
                Assert.False(slots[1].gameObject.activeSelf); // no second changed card
                Assert.Single(notifications.All);

                // Ending the context is what lets the command complete, and that completion is
                // awaited before the server is asked.
                screen.GetComponent<ContextAction>().PerformAction();
                Assert.True(EngineLoop.RunUntil(() => show.Completed, 5f), "closing did not end the changes");
                // the server keeps it no more
                solnerex.core.notifications.messages.incoming.PendingNotifications pending = null;
                // The listener is added before the request is written so the answer is not missed;
                // an empty list means the notice was acknowledged.
                session.AddListener<solnerex.core.notifications.messages.incoming.PendingNotifications>(m => pending = m);
                session.WriteSimpleMessage("GetNotifications");
                Assert.True(EngineLoop.RunUntil(() => pending != null, 5f), "the server did not answer");
                Assert.Empty(pending.Notifications);
            }
            finally
            {
                SceneManager.sceneLoaded -= build;
            }
        }
    }
}
