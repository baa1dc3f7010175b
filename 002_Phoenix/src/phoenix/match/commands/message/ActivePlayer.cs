/*
 * Applies a message naming the active player to the client's animation match data. It waits until
 * that data exists and records the new active player. Only when the player actually changed does
 * it collapse both lanes, switch the turn indicators and the phase button, and run the client's
 * player-swap trigger to completion. It then logs an error for cards left in either player's
 * present zones that no running move sequence is carrying.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.messages;
using solnerex.core.util;
using phoenix.data;
using phoenix.eventTriggers;
using phoenix.match.commands.sequences;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace phoenix.match.commands.message
{
    public class ActivePlayer : Command
    {
        private readonly AccountID activePlayer;
        private bool activePlayerChanged;

        [MessageCommandConstructor]
        public ActivePlayer(ActivePlayerSet message)
        {
            this.activePlayer = message.AccountID;
        }

        protected override IEnumerator execute()
        {
            AnimationMatchData match;
            // Waits frame by frame, logging a warning each time, since the match data may not be
            // registered yet when the message arrives.
            while(!Finder.TryFind(out match))
            {
                Debug.LogWarning("Active player waiting for match animation data.");
                yield return null;
            }
            // Compared before the assignment, so a repeated message for the same player skips the
            // turn-change work.
            this.activePlayerChanged = this.activePlayer != match.ActivePlayer;
            match.ActivePlayer = this.activePlayer;

            TurnIndicationEffectsController turnIndicationEffects = UnityEngine.Object.FindObjectOfType<TurnIndicationEffectsController>();

            if(this.activePlayerChanged)
            {
                if(match.Player1Lane != null)
                {
                    match.Player1Lane.CollapseLane();
                }

                if(match.Player2Lane != null)
                {
                    match.Player2Lane.CollapseLane();
                }

                CurrentMatch currentMatch = CurrentMatch.Find();
                // Passes true when the active player is the local match's Player1 account.
                turnIndicationEffects.TogglePlayerTurnEffects(this.activePlayer == currentMatch.Player1AccountID);
                PlaymatUIController.Find().PhaseButton.UpdateTurnState(this.activePlayer == currentMatch.Player1AccountID);

                PlayerSwapTrigger trigger = new PlayerSwapTrigger();
                IEnumerator signal = Finder.FindOrThrow<ClientEventResponder>().SignalTrigger(trigger);
                // Stepping the trigger's enumerator here and yielding its values keeps this
                // command running until every response to the swap finishes.
                while(signal.MoveNext())
                {
                    yield return signal.Current;
                }
            }

            string activePlayerString = this.activePlayer == match.Player1Entity.OwningPlayerID ? "Player1" : "Player2";
            this.logStuckCards(match.Entities.Player1, activePlayerString);
            this.logStuckCards(match.Entities.Player2, activePlayerString);
        }

        private void logStuckCards(PlayerEntities player, string activePlayerString)
        {
            // Empty present zones need no check; this test also stops All from returning true on
            // an empty sequence.
            if(player.PresentOne.Children.Count > 0 || player.PresentTwo.Children.Count > 0)
            {
                var oldEntityIDs = player.PresentOne.Children.Union(player.PresentTwo.Children).Select(x => x.EntityID);
                var movingEntityIDs = Command.CommandRegistry.GetRunningCommands().OfType<PhoenixMoveSequence>().Select(x => x.Move.EntityID);
                // If every card in the zones is the target of a running move sequence, the cards
                // are in transit and nothing is logged. For example, with entity 7 in PresentOne
                // and a move of 7 still running, the method returns here.
                if(oldEntityIDs.All(x => movingEntityIDs.Contains(x)))
                {
                    return;
                }

                Debug.LogErrorFormat("Player2 has cards stuck in present when active player set to {0}. PresentOne: {1}, PresentTwo: {2}",
                    activePlayerString,
                    solnerex.core.util.StringUtil.JoinString(player.PresentOne.Children, ", "),
                    solnerex.core.util.StringUtil.JoinString(player.PresentTwo.Children, ", "));
            }
        }
    }
}
