using phoenix.attributes;
using phoenix.avatarChoice.behaviours;
using phoenix.avatarChoice.commands;
using phoenix.command;
using phoenix.data.context.behaviours;
using phoenix.events.renderers;
using phoenix.matchmaking;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.layout.itemlist;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Quests
{
    /// The account's avatar: alice, who has not chosen one, presses the casual play button; the AvatarChoice scene (its
    /// list, AvatarChoiceDataInit and the confirm button's acknowledgement) offers the Avatar she owns, her choice is
    /// set on the account, which the server then gives with it, and the deck select follows.
    public class AvatarTests : Server.ServerTest
    {
        /// <summary>
        /// The only avatar the list may offer, and the ID the account must keep afterwards.
        /// </summary>
        const string Warden = "4a7a0000-0000-4000-8000-000000000001";

        [Fact]
        public void APlayerWithoutAnAvatarChoosesOneSheOwnsAndTheAccountKeepsIt()
        {
            LogIn("alice", "wonderland");
            solnerex.core.products.IHasRewards shown = null;
            // Waits until login has settled in AdvancedCampaign with no transition running, so the
            // play button starts from a quiet scene.
            Assert.True(Play.DraftClaimTests.presenting(() => SceneManager.GetActiveScene().name == "AdvancedCampaign" && !Object.FindObjectOfType<TransitionMutex>().Transitioning, ref shown), "the login did not end");
            var profile = Create<phoenix.profile.DataForPlayerAvatar>(); // her profile's avatar: the default one, until she chooses
            EngineLoop.Frame();
            // Before she chooses, the profile shows the default avatar.
            Assert.Equal("Wanderer", profile.SubscriptionProvider.Data.GetOne<phoenix.match.data.player.AvatarData>().AvatarName);
            new GameObject("casual").AddComponent<EnterCasualEvent>().EnterEvent();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "AvatarChoice" && ContextObjectUtil.HasContextObject(PresentAvatarChoice.ContextName), 10f), "no avatar choice");

            var list = Create<ItemList>();
            var screen = new GameObject("avatars");
            // Inactive while its fields are set, so AvatarChoiceDataInit finds the list when it
            // starts.
            screen.SetActive(false);
            Server.Playmat.set(screen.AddComponent<AvatarChoiceDataInit>(), "avatarItemList", list);
            var confirm = Server.Playmat.set(screen.AddComponent<DoPlayerAcknowledgementForContext>(), "contextName", PresentAvatarChoice.ContextName);
            screen.SetActive(true);
            EngineLoop.Frame();
            // Exactly one avatar is offered: the one she owns.
            var offered = Assert.Single(list.Data);
            Assert.Equal(Warden, ((solnerex.core.data.composition.DataComposition)offered).GetOne<ArchetypeComponent>().ArchetypeID.ToString());

            confirm.DoPlayerAcknowledgement();
            Assert.True(EngineLoop.RunUntil(() => ContextObjectUtil.HasContextObject(SelectDeck.ContextName), 10f), "no deck select after the choice");
            var account = AccountProvider.Find();
            var chosen = account.Account;
            // A new Account object is awaited, so the attribute below comes from the server and
            // not from the object changed locally.
            account.Request(); // the account as the server gives it anew (at the next login)
            Assert.True(EngineLoop.RunUntil(() => account.Account != null && account.Account != chosen, 5f));
            Assert.Equal(Warden, account.Account.GetAttribute<ArchetypeID>(PhoenixAttributes.AvatarID).Value.ToString());
        }
    }
}
