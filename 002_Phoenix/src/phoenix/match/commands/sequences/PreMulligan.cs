/*
 * Drives the opening mulligan phase. The constructor starts initialize, which waits for match
 * data, finds MulliganControl and locates the MulliganEffectCommand anywhere in the sequence. For
 * Player1 it copies the effect's Skip flag into ForceKeep, then refreshes the buttons.
 * executeSequence waits for that and silences every MoveEntity. It builds one combined move, runs
 * the child commands in order, and then plays the move. For an offer to Player1 it also sorts the
 * cards and shows the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using phoenix.match.animation;
using phoenix.match.commands.animation;
using phoenix.match.commands.message.effects;
using phoenix.match.commands.message.entities;
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;

namespace phoenix.match.commands.sequences
{
	public sealed class PreMulligan : ContextSequenceCommand
	{
		/// <summary>
		/// Set when initialize finishes, with or without a mulligan effect; executeSequence does
		/// nothing until it is true.
		/// </summary>
		private bool initialized;
		
	    private AnimationMatchData match;

		private MulliganControl mulligan;

		private PlayerEntities playerEntities;

		[SequenceCommandConstructor("PreMulligan")]
		public PreMulligan(SequenceID id, string name, IList<Command> commands)
			: base(id, name, commands)
		{
			// Initialization runs as its own command from construction, so it may still be waiting
			// for match data when executeSequence starts.
			CommandUtil.Execute(initialize());
		}

		private IEnumerator initialize()
		{
			while (!Finder.TryFind(out match))
			{
				Debug.LogWarning("PreMulligan waiting for AnimationMatchData.");
				yield return null;
			}

			Finder.FindOrThrow(out mulligan);

			// Searched recursively, so a mulligan effect nested inside child sequences is found
			// here.
			var mulliganEffect
				= sequence.FindCommandRecursive<MulliganEffectCommand>();
			if (mulliganEffect == null)
			{
				initialized = true;
				yield break;
			}

			EntityComponent player;
			// playerEntities stays null when the id is missing or names an entity that is neither
			// player.
			if (mulliganEffect.PlayerEntityId != null
				&& match.Entities.All.TryGetValue(mulliganEffect.PlayerEntityId, out player))
			{
				if (player == match.Entities.Player1.Player)
				{
					playerEntities = match.Entities.Player1;
				}
				else if (player == match.Entities.Player2.Player)
				{
					playerEntities = match.Entities.Player2;
				}
			}

			// Only a mulligan for Player1's entities copies Skip into ForceKeep; the button states
			// are refreshed either way.
			if (match.Entities.Player1 == playerEntities)
			{
				mulligan.ForceKeep = mulliganEffect.Skip;
			}
			mulligan.SetButtonStates();
			initialized = true;
		}

		protected override IEnumerator executeSequence()
		{
			while (!initialized)
			{
				yield return null;
			}

			mulligan.InMulliganSequence = true;

			MulliganEffectCommand mulliganEffect = null;
			var movedCards = new List<EntityComponent>();
			for (int i = 0; i < sequence.Count; i++)
			{
				var command = sequence[i];
				// Keeps the first mulligan effect found at the top level; unlike initialize, this
				// loop does not look inside nested sequences.
				if (mulliganEffect == null)
				{
					mulliganEffect = command as MulliganEffectCommand;
				}

				var moveCommand = command as MoveEntity;
				if (moveCommand != null)
				{
					//force the client to move them without animation
					moveCommand.SuppressAnimation = true;

					// We will not be receiving the MultiMoveCommand that will reset the move position of this card, store it for doing the card layout.
					var moveEntity = match.Entities[moveCommand.EntityID];
					movedCards.Add(moveEntity);
				}
			}

			if (mulliganEffect == null)
			{
				Debug.LogWarning("No MulliganEffectCommand found. Probably conceded before this happened!");
				yield break;
			}

			// An offer needs a non-observed match in which the mulligan concerns Player1.
			var isMulliganOffer = !match.Observing && match.Entities.Player1 == playerEntities;

			var initial = Finder.FindOrThrow<RendererManager>().GetCards(0);
			// The move is built before the child commands run but is stepped only after they all
			// finish.
			var move = MulliganControl.CreateMove(mulligan, movedCards, isMulliganOffer, false, initial);

			for (int i = 0; i < sequence.Count; i++)
			{
				var sequenceCommand = sequence[i];
				var enumerator = sequenceCommand;
				while (enumerator.MoveNext())
					yield return enumerator.Current;
			}

			if (isMulliganOffer)
			{
				// Reassigns the move's delays so mana cards come leftmost, sorts the hand the same
				// way, then registers Player1's hand as the mulligan cards.
				move.ReassignDelays(SortUtil.SortManaToLeft(movedCards)
					.Select(x => x.Composition));

				playerEntities.Hand.SortChildren(SortUtil.SortManaToLeftEntities);
				mulligan.SetMulliganCards(match.Entities.Player1.Hand.Children);
			}

			while (move.MoveNext())
			{
				yield return move.Current;
			}

			if (isMulliganOffer)
			{
				mulligan.CreateButtonsInstance(false);
			}

			if (mulligan.ForceKeep)
			{
				// With ForceKeep set, the sequence does not complete while the mulligan choice is
				// still on screen.
				while (mulligan.MulliganChoicePresented)
				{
					yield return null;
				}
			}
		}
	}
}
