/*
 * Drives the free-totem flow against the server. It logs in, loads the collection and the
 * archetypes, runs SelectFreeTotem and waits for the TotemSelect scene to open. It then builds
 * that scene's three components by hand, so the choice list, the selection and the acknowledgement
 * can be driven directly. The collection, archetypes, transition mutex and event system are marked
 * DontDestroyOnLoad because opening TotemSelect replaces the active scene. The pick goes into the
 * shared SubscriptionProvider's SelectedData before SetSelection and DoPlayerAcknowledgement run.
 * The command's flags and the account attribute then show that the pick reached the server.
 */
using System.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.context.behaviours;
using phoenix.totems;
using phoenix.totems.commands;
using Phoenix.Tests.Quests;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.layout.itemlist;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// The free totem: SelectFreeTotem asks the server for the choices, opens the TotemSelect scene with them (its
    /// TotemChoiceDataInit, DoTotemSelectionForContext and DoPlayerAcknowledgementForContext) and sends the player's pick.
    public class FreeTotemTests : ServerTest
    {
        /// <summary>
        /// Archetype ID of the totem to pick; it must be among the listed choices, or the Single
        /// lookup below throws.
        /// </summary>
        const string Tides = "7c1d2e3f-0000-4000-8000-00000000a002";

        [Fact]
        public void ThePlayerPicksOneOfTheServersTotemsInTheTotemSceneAndTheAccountHasChosen()
        {
            var session = Login();
            var collection = Create<Collection>();
            collection.SetSource(new WargCollectionSource(session));
            var archetypes = Create<Archetypes>();
            archetypes.SetSource(new WargArchetypesSource(session, Object.FindObjectOfType<CommandExecutor>(), new PhoenixArchetypes(), null, 2));
            Object.DontDestroyOnLoad(collection.gameObject);
            Object.DontDestroyOnLoad(archetypes.gameObject);
            var mutex = Create<TransitionMutex>();
            Object.DontDestroyOnLoad(mutex.gameObject);
            var events = Create<EventSystem>();
            events.gameObject.AddComponent<solnerex.core.input.compositeModule.CompositeInputModule>();
            Object.DontDestroyOnLoad(events.gameObject);
            // Both sources load asynchronously, so frames are pumped for up to five seconds before
            // the totem command can rely on the cards.
            Assert.True(EngineLoop.RunUntil(() => archetypes.Initialized && collection.Initialized, 5f), "the cards did not load");

            var select = new SelectFreeTotem();
            CommandUtil.Execute(select);
            // Waits for the scene name and also for the mutex to clear, so the components are
            // built after the transition ends rather than during the load.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "TotemSelect" && !mutex.Transitioning, 5f), "the totem scene did not open");

            // the scene: the choices in a list, the selection, and the confirm button's acknowledgement
            var list = Create<ItemList>();
            var screen = new GameObject("totems");
            // Kept inactive while the private fields are set, so the components are enabled only
            // once their references are in place.
            screen.SetActive(false);
            Set(screen.AddComponent<TotemChoiceDataInit>(), "totemItemList", list);
            // The selection component uses the SubscriptionProvider on this same object, whose
            // SelectedData is filled in below.
            var pick = Set(screen.AddComponent<DoTotemSelectionForContext>(), "subscriptionProvider", screen.GetComponent<SubscriptionProvider>());
            var confirm = Set(screen.AddComponent<DoPlayerAcknowledgementForContext>(), "contextName", SelectFreeTotem.ContextName);
            screen.SetActive(true);
            EngineLoop.Frame();
            // One frame after activation, TotemChoiceDataInit must have put the server's two
            // choices into the list.
            Assert.Equal(2, list.Data.Count);

            var selection = screen.GetComponent<SubscriptionProvider>().Data.GetOne<SelectedData>();
            // The selection holds the choice's composition, not the archetype component itself.
            selection.Selected = list.Data.Cast<ArchetypeComponent>().Single(a => a.ArchetypeID.ToString() == Tides).Composition;
            pick.SetSelection();
            confirm.DoPlayerAcknowledgement();
            Assert.True(EngineLoop.RunUntil(() => select.Completed, 5f), "the pick was not taken");
            // Completion alone does not prove a pick was made; PlayerSelectedTotem and the
            // account's free-totem attribute confirm it.
            Assert.True(select.PlayerSelectedTotem);
            Assert.True(AccountProvider.Find().Account.GetAttribute<bool?>(PhoenixAttributes.PhoenixFreeTotemChoice).Value);
        }
    }
}
