/*
 * Checks that ShowPrizesButton and ShowLeaderboardButton under a tournament row each make
 * TournamentModals open their own window on the row's data. The modals' private showPrizes and
 * showLeaderboard UnityEvents are replaced by reflection. The new listeners just activate two
 * plain inactive GameObjects, so which window opened can be read from activeSelf.
 */
using phoenix.data;
using phoenix.events;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Phoenix.Tests.League
{
    /// A tournament row's prize and leaderboard buttons open the scene's modal windows on that tournament's data.
    public class TournamentModalsTests : TestEngine
    {
        [Fact]
        public void EachButtonOpensItsWindowOnTheRowsTournament()
        {
            var modals = Create<SubscriptionProvider>("modals");
            var windows = modals.gameObject.AddComponent<TournamentModals>();
            var prizes = new GameObject("prizes");
            var leaderboard = new GameObject("leaderboard");
            prizes.SetActive(false);
            leaderboard.SetActive(false);
            foreach (var (field, window) in new[] { ("showPrizes", prizes), ("showLeaderboard", leaderboard) })
            {
                var show = new UnityEvent();
                show.AddListener(() => window.SetActive(true));
                // Instance and NonPublic without a declaring-type search find only fields declared
                // on TournamentModals itself. If a field is renamed, GetField returns null and
                // SetValue throws.
                typeof(TournamentModals).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(windows, show);
            }
            var row = Create<SubscriptionProvider>("tournament");
            // The modals are expected to take this same composition instance, not a copy.
            row.Data = new DataComposition(new GameModeData(phoenix.enums.GameModes.Event));
            var prizesButton = new GameObject("prizes button").AddComponent<ShowPrizesButton>();
            var leaderboardButton = new GameObject("leaderboard button").AddComponent<ShowLeaderboardButton>();
            prizesButton.transform.SetParent(row.transform, false);
            leaderboardButton.transform.SetParent(row.transform, false);
            // One frame runs so the components have started before the buttons are clicked.
            EngineLoop.Frame();

            prizesButton.Event_OnClick();
            Assert.True(prizes.activeSelf);
            // Opening prizes must leave the leaderboard window closed.
            Assert.False(leaderboard.activeSelf);
            Assert.Same(row.Data, modals.Data);
            leaderboardButton.Event_OnClick();
            Assert.True(leaderboard.activeSelf);
        }
    }
}
