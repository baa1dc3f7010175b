/*
 * Starts a casual match by presenting any pending avatar choice, then deck selection for Casual
 * mode.
 */
using System.Collections;
using phoenix.avatarChoice.commands;
using phoenix.match.commands;
using solnerex.core.commands;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.play.commands;
using UnityEngine;

namespace phoenix.events.renderers
{
    public class EnterCasualEvent : MonoBehaviour
    {
        public void EnterEvent()
        {
            CommandUtil.Execute(new PresentPendingAvatarChoice().Then(new SelectDeck(GameModes.Casual, onDeckSelect)));
        }

        static IEnumerator onDeckSelect(SelectDeck select)
        {
            // Chains a casual queue match request for the selected deck into PlayMatch via
            // ThenMaybe, with OrElse returning a new SelectDeck built from the current one.
            return new RequestMatch(select.GetSerializedDeck(), QueueName.PhoenixOneVsOneCasual, GameModes.Casual).ThenMaybe(new PlayMatch()).OrElse(request => new SelectDeck(select));
        }
    }
}
