/*
 * Starts a ranked match. It first presents any pending avatar choice, then runs ranked deck
 * selection. Its callback requests a one-versus-one match with the chosen deck.
 */
using System.Collections;
using UnityEngine;
using solnerex.core.commands;
using phoenix.avatarChoice.commands;
using phoenix.enums;
using phoenix.match.commands;
using phoenix.matchmaking;
using phoenix.play.commands;

namespace phoenix.data.events.renderer {
    public class EnterRankedEvent : MonoBehaviour {
        public void EnterEvent() {
            CommandUtil.Execute(
                new PresentPendingAvatarChoice().Then(
                    new SelectDeck(GameModes.Ranked, OnDeckSelect)));
        }
        /// <summary>
        /// The returned chain goes on to PlayMatch after the request. Through OrElse it falls back
        /// to a new SelectDeck built from this one, so deck selection runs again.
        /// </summary>
        private IEnumerator OnDeckSelect(SelectDeck select) {
            return new RequestMatch(select.GetSerializedDeck(), QueueName.PhoenixOneVsOne, GameModes.Ranked).ThenMaybe(
                new PlayMatch()).OrElse(request => new SelectDeck(select));
        }
    }
}
