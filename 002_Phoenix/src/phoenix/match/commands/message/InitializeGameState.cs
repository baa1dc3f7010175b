/*
 * Resets client match state from a serialized game-state message. It ends any open selection offer
 * and hands the message to the current match and the game timers. It then waits frame by frame
 * until AnimationMatchData can be found, rebuilds stack effects, and finally rebuilds attack
 * effects. The pre-emptive attack display covers only player 1's attackers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.match.commands;
using solnerex.core.match.selection;
using solnerex.core.util;
using phoenix.animation;
using phoenix.data;
using phoenix.match.messages;
using phoenix.match.messages.effects;
using phoenix.match.prefabs;
using phoenix.match.timer;
using UnityEngine;
using solnerex.core.commands;
using solnerex.core.match.messages;
using phoenix.ids;
using phoenix.match.delorean;
using phoenix.match.selection.preemptiveAttack;
using phoenix.match.targeting.stack;
using phoenix.data.audio;

namespace phoenix.match.commands.message
{
	public class InitializeGameState : Command
	{
		private readonly PhoenixSerializedGameState message;

		[MessageCommandConstructor]
		public InitializeGameState(PhoenixSerializedGameState message)
		{
			this.message = message;
		}

		protected override IEnumerator execute()
		{
		    var match = Finder.FindOrThrow<CurrentMatch>();
			var selection = Finder.FindOrThrow<Selection>();
			// An offer left open is ended, with a warning, before the new state is applied.
			if (selection.CurrentOffer != null)
			{
				Debug.LogWarning("Ending selection offer, new game started.");
				selection.EndOffer();
			}
			
			var timer = Finder.FindOrThrow<GameTimersProvider>();

			match.GameInitialized(message);
			timer.GameInitialized(message);

			AnimationMatchData animationMatchData;
		    // Yields one frame at a time until AnimationMatchData exists; the stack and attack
		    // steps below both read it.
		    while (!Finder.TryFind(out animationMatchData))
		    {
		        yield return null;
		    }

            // The stack commands are stepped to completion before attack effects are rebuilt.
            var stackInit = initializeStack();
		    while (stackInit.MoveNext())
		    {
		        yield return stackInit.Current;
		    }

            // Rebuild pre-emptive attacks.
            initializeAttackEffects();
		}

        private void initializeAttackEffects()
        {
            // Existing attack effects are cleared, then one attack is begun for each
            // attacker-defender pair in the message.
            var attackEffects = Finder.TryFind<AnimationMatchData>().AttackEffects;
            attackEffects.Clear();
            foreach (var pair in message.currentAttackMap)
            {
                foreach (var defender in pair.Value)
                {
                    attackEffects.BeginAttack(pair.Key, defender);
                }
            }
				
            rebuildPreemptiveAttack();
        }

		private void rebuildPreemptiveAttack()
		{
            
            // Nothing is executed when the attack map is empty.
            if (message.currentAttackMap.Any())
            {
                SelectionTimeline trueTimeline = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline();
                AccountID player1 = trueTimeline.Player1;

                // Can only show pre-emptive attack from player 1's perspective.
                var player1Attackers = message.currentAttackMap
                    .Where(x => trueTimeline.Entities[x.Key].OwningPlayerID == player1)
                    .Select(x => x.Key);

                CommandUtil.Execute(new PreemptiveAttack(player1Attackers));
            }
		}

        /// <summary>
        /// Holds no yield, so the clearing and pushing happen at the call; execute steps through
        /// the returned ExecuteParallel enumerator.
        /// </summary>
        private IEnumerator initializeStack()
        {
            StackEffects animationStackEffectsEffects = Finder.FindOrThrow<AnimationMatchData>().StackEffects;
            animationStackEffectsEffects.RemoveAll();

            StackEffectManager manager = Finder.FindOrThrow<StackEffectManager>();

            manager.RemoveAll();
            List<Command> effects = new List<Command>();
            foreach (var vfx in message.currentStackVFX)
            {
                // Pushed in message order with source, targets and effects but an empty sound
                // array; the manager's visual for each entry is gathered as a command.
                StackEntry entry = animationStackEffectsEffects.PushStack(vfx.Key, vfx.Value.source, vfx.Value.targets.ToArray().Only().ToArray(), vfx.Value.stackEffects.ToArray(), new AbilitySoundFXValues[0]);
                effects.Add(manager.PushEffect(entry).AsCommand());
            }
            return new ExecuteParallel(effects);
        }

		public override string ToString()
		{
			return "InitializeGameState for GameID " + message.GameID;
		}
	}
}
