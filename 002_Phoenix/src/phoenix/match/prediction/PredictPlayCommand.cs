/*
 * Predicts a card play locally: execute builds a prefab context for the ComeIntoPlay state,
 * creates the matching effect, initializes it from the hand-card renderers and sends the entity to
 * PlayPurgatory with its position and velocity. GetRewindCommand undoes this if the entity is
 * still in purgatory: it ends the play effect, shows a rewind effect until it reports completion
 * or a one-second wait passes, then removes the entity from purgatory. The effect created by
 * execute is kept in a field so the rewind can reach it; with no effect, the rewind only removes
 * the entity.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.prediction;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.DeckEditor.composition.renderer;
using phoenix.match.clickanddrag;
using phoenix.match.data;
using phoenix.match.prefabs;
using phoenix.renderer.configData;
using System.Collections.Generic;
using solnerex.core.ids;
using UnityEngine;

namespace phoenix.match.prediction
{
	public class PredictPlayCommand : Command, IPrediction
	{
		private readonly PlayPurgatory playPurgatory;
		private readonly RendererManager renderers;
		private readonly AnimationMatchData match;
		private readonly CurrentMatch currentMatch;
		private readonly EntityComponent entity;
		private readonly Vector3 velocity;
		private readonly bool isGamepadInput;
		private readonly GameObject gameObjectToSelectOnWarning;

		private const string READY_NAME = "Ready";
		private const string COME_INTO_PLAY_NAME = "ComeIntoPlay";
		private const string PLAYED_FROM_NAME = "PlayedFrom";
		private const string REPLAY_NAME = "Replay";
		private const string AMBUSH_PLAY_NAME = "AmbushPlay";
		private const string REWIND_COME_INTO_PLAY = "RewindComeIntoPlay";
		/// <summary>
		/// Seconds to wait for the rewind effect when it has no AnimationCompleteEndorser to report
		/// completion.
		/// </summary>
		private const float ANIMATION_COMPLETE_WAIT_TIME = 1;

		/// <summary>
		/// Set by execute and read by rewind; null when no effect prefab matched the play context.
		/// </summary>
		private RenderAnimator comeIntoPlayVFXInstance;

		public PredictPlayCommand(EntityComponent entity, Vector3 velocity, bool isGamepadInput, GameObject gameObjectToSelectOnWarning = null)
		{
			playPurgatory = Finder.FindOrThrow<PlayPurgatory>();
			renderers = Finder.FindOrThrow<RendererManager>();
			this.match = Finder.FindOrThrow<AnimationMatchData>();
			currentMatch = Finder.FindOrThrow<CurrentMatch>();
			this.entity = entity;
			this.velocity = velocity;
			this.isGamepadInput = isGamepadInput;
			this.gameObjectToSelectOnWarning = gameObjectToSelectOnWarning;
		}

		protected override IEnumerator execute()
		{
			// A second prediction for an entity already in purgatory only logs a warning, so this
			// command does not send it again.
			if (!playPurgatory.HasSinned(entity))
			{
				var context = getPrefabContext(true);
				comeIntoPlayVFXInstance = context.GetEffectInstance();
				if (comeIntoPlayVFXInstance != null)
				{
					yield return showVFXForPlay(true);
				}
				else if (gameObjectToSelectOnWarning != null)
				{
					Debug.LogWarningFormat(gameObjectToSelectOnWarning, "Failed to find a {0} for context: '{1}'", COME_INTO_PLAY_NAME, context);
				}
				else
				{
					Debug.LogWarningFormat("Failed to find a {0} for context: '{1}'", COME_INTO_PLAY_NAME, context);
				}
			}
			else
			{
				Debug.LogWarning("Play predicted for card more than once.");
			}
		}

		private PrefabContext getPrefabContext(bool isPlay)
		{
			PrefabContext context;
			// The rewind builds the same context with the RewindComeIntoPlay state, so both
			// effects share card, platform and ambush tags; gamepad input adds Replay as a third
			// entry.
			string animState = isPlay ? COME_INTO_PLAY_NAME : REWIND_COME_INTO_PLAY;
			if (isGamepadInput)
			{
				context = new PrefabContext(animState, PLAYED_FROM_NAME + entity.Parent.ToEntityNameString(match.Entities), REPLAY_NAME);
			}
			else
			{
				context = new PrefabContext(animState, PLAYED_FROM_NAME + entity.Parent.ToEntityNameString(match.Entities));
			}
			context = context.WithCardContext(entity, match).WithPlatformContext();
			if (useAmbushTag())
			{
				context = context.WithTags(AMBUSH_PLAY_NAME);
			}
			return context;
		}

		private bool useAmbushTag()
		{
			// Cards with the Ambush keyword get the tag when played outside the main phase or
			// while the active player is not Player1AccountID; a main-phase play by that player
			// gets no tag.
			return entity
				.GetOne<CardTextLookup>()
				.Keywords
				.HasKeyword(Keywords.Ambush) &&
			       (match.CurrentPhase != Phases.MainPhase || match.ActivePlayer != currentMatch.Player1AccountID);
		}

		public Command GetRewindCommand()
		{
			return rewind()
				.AsCommand();
		}

		private IEnumerator rewind()
		{
			if (playPurgatory.HasSinned(entity))
			{
				if (comeIntoPlayVFXInstance != null)
				{
					yield return showVFXForPlay(false);
				}
				// Removal waits until the rewind effect has finished, because the yield above
				// blocks on it.
				playPurgatory.RemoveFromPurgatory(entity, true);
			}
		}

		private IEnumerator showVFXForPlay(bool isPlay)
		{
			var initial = renderers.GetCards(RendererType.HandCard);
			if (isPlay)
			{
				comeIntoPlayVFXInstance.GetComponent<Animator>().SetBool(READY_NAME, false);
				comeIntoPlayVFXInstance.Initialize(initial, new[] { entity.Composition });
				// The hand card's current transform becomes the stored starting position for this
				// prediction.
				var positionalInfo = new PositionalInfo(initial[entity].Transform, velocity, comeIntoPlayVFXInstance);
				playPurgatory.SendToPurgatory(entity, positionalInfo);
			}
			else
			{
				comeIntoPlayVFXInstance.SelfDestruct(); //end the come into play
				var context = getPrefabContext(false);
				var rewindComeIntoPlayVFXInstance = context.GetEffectInstance();
				if (rewindComeIntoPlayVFXInstance != null)
				{
					rewindComeIntoPlayVFXInstance.GetComponent<Animator>().SetBool(READY_NAME, false);
					rewindComeIntoPlayVFXInstance.Initialize(initial, new[] { entity.Composition });
					var endorser = rewindComeIntoPlayVFXInstance.GetComponent<AnimationCompleteEndorser>();
					if (endorser != null)
					{
						// Polls once per frame until the endorser marks the animation complete.
						while (!endorser.Endorsed)
						{
							yield return null;
						}
					}
					else
					{
						yield return new WaitForSeconds(ANIMATION_COMPLETE_WAIT_TIME);
					}
					rewindComeIntoPlayVFXInstance.SelfDestruct();
				}
			}
		}

		bool IPrediction.Completed
		{
			get { return Completed; }
		}
	}
}
