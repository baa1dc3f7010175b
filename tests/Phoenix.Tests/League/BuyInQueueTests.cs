/*
 * Builds the landing's buy-in panel by hand: a SubscriptionProvider with a BuyInProvider and two
 * BuyInVsQueueButton children, each on a Toggle and given its queue by reflection. Setting the
 * Ranked mode should turn on only the ranked toggle and put Ranked in the panel's GameModeData.
 * Clicking casual should flip both toggles and store the casual queue in the ChosenPVPQueue
 * preference.
 */
using phoenix.events.data;
using phoenix.events.renderers;
using phoenix.preferences;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The landing's buy-in panel: the mode picked, and the player-versus-player queue switched between ranked and casual,
    /// kept in the player's server settings.
    public class BuyInQueueTests : Server.ServerTest
    {
        static BuyInVsQueueButton queueButton(Transform panel, BuyInData.PVPQueue queue)
        {
            // The Toggle goes on the object before the queue button, and the button exposes it as
            // Toggle; queue is a private field, so it is set by reflection.
            var button = new GameObject(queue.ToString()).AddComponent<Toggle>().gameObject.AddComponent<BuyInVsQueueButton>();
            button.transform.SetParent(panel, false);
            typeof(BuyInVsQueueButton).GetField("queue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(button, queue);
            return button;
        }

        [Fact]
        public void TheRankedModeShowsTheRankedQueueAndTheCasualButtonSwitchesToCasual()
        {
            LogIn("alice", "wonderland");
            Create<phoenix.rank.PveStarsProvider>();
            var panel = new GameObject("buyIn").AddComponent<SubscriptionProvider>();
            var buyIn = panel.gameObject.AddComponent<BuyInProvider>();
            var ranked = queueButton(panel.transform, BuyInData.PVPQueue.Ranked);
            var casual = queueButton(panel.transform, BuyInData.PVPQueue.Casual);
            // One frame lets the new components start up before SetMode; the next frame lets the
            // mode reach the toggles.
            EngineLoop.Frame();
            buyIn.SetMode(BuyInData.Mode.Ranked);
            EngineLoop.Frame();
            Assert.True(ranked.Toggle.isOn);
            Assert.False(casual.Toggle.isOn);
            Assert.Equal(phoenix.enums.GameModes.Ranked, panel.Data.GetOne<phoenix.data.GameModeData>().Mode);

            casual.Clicked();
            // Two frames pass after the click, one for the toggles to swap and one for the
            // preference to be saved, before anything is checked.
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(casual.Toggle.isOn);
            Assert.False(ranked.Toggle.isOn);
            // The preference holds the queue as an int, so Casual is cast before it is compared.
            Assert.Equal((int)BuyInData.PVPQueue.Casual, Prefs.Instance.ChosenPVPQueue.Get().Get());
        }
    }
}
