/*
 * Runs the start-of-match and end-of-match presentation for both player avatars: an intro dialog
 * with mulligan buttons, the avatar entry effects, and the death or 2D victory/defeat effects.
 * Start reads the match state to decide whether the avatars and the HUD objects begin visible. The
 * intro coroutines share one lazily created dialog, along with its Animator and BlockingAnimation.
 * Each coroutine sets a trigger and then yields frames until that BlockingAnimation stops
 * blocking. Avatar visibility is driven through the two EntityPositionRequesters' ShowEntity
 * flags, which effect playback keeps in step with each effect's Hidden state.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using UnityEngine;

using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.animation;
using phoenix.match;
using phoenix.match.animation;
using phoenix.match.animation.effects;
using phoenix.match.commands.animation;
using phoenix.match.layout;
using phoenix.data.deck;
using phoenix.match.data.player;
using phoenix.utils;
using phoenix.enums;
using phoenix.projects.phoenix.animation;


namespace phoenix.match.data
{
	/// <summary>
	/// Class to hold the editor exposed data for individual AvatarEffects bundle objects
	/// </summary>
	public class AvatarEffects : MonoBehaviour
	{
		/// <summary>
		/// Prefix under Resources for alternateEffect names passed to KillAvatar, so "X" loads
		/// "AlternateDeathEffects/X" because Path.Combine adds no second separator.
		/// </summary>
		private const string DeathEffectPrefabFolder = "AlternateDeathEffects/";

		public TriggeredInstantiator Instantiator;
		public GameObject AvatarInEffect;
		public GameObject PremiumAvatarInEffectP1;
		public GameObject PremiumAvatarInEffectP2;
		public GameObject AvatarDeathEffect;
		public EntityPositionRequester player1EntityPositionRequester;
		public EntityPositionRequester player2EntityPositionRequester;
		[SerializeField]
		private Transform Alternate2DVictoryDefeatAnchor;
		public List<GameObject> disableWhileMulligan = new List<GameObject>();

		private RendererManager manager;
		private AnimationMatchData match;
		private phoenix.data.CurrentMatch currentMatch;

		private Animator introAnimator;
		private BlockingAnimation blockingAnimation;

		private GameObject introDialog;

		/// <summary>
		/// Set only by init once the dialog exists. DisplayAvatarPresentSlideIn, SkipIntro and
		/// reconnect skip their work when it is true, so only the first of them to run plays its
		/// animation or mulligan setup.
		/// </summary>
		bool initialized = false;

		/// <summary>
		/// Do any startup on asset load
		/// </summary>
		void Start()
		{
			this.manager = Finder.FindOrThrow<RendererManager>();
			this.match = AnimationMatchData.Find();
			this.currentMatch = phoenix.data.CurrentMatch.Find();

			// Observers count as in progress, and so do players reconnecting after the StartGame
			// phase. A reconnect during StartGame is treated as a fresh game, so avatars stay
			// hidden and the mulligan-time objects are disabled.
			bool gameIsInProgress = this.match.Observing || (this.currentMatch.Reconnecting && !(this.match.CurrentPhase == Phases.StartGame));

			SetInitialAvatarVisibility( gameIsInProgress );
			ShowPlaymatHUD( gameIsInProgress );
		}

		private void ShowPlaymatHUD( bool showing )
		{
			// False hides these objects for a fresh game's mulligan; AnimateAndEnableAvatars
			// passes true to bring them back.
			foreach( var gameObj in disableWhileMulligan )
			{
				gameObj.SetActive( showing );
			}
		}

		public IEnumerator DisplayAvatarPresentSlideIn()
		{
			if(!this.initialized)
			{
				this.init();

				// Do intro
				introAnimator.SetTrigger( "DoIntro" );
				blockingAnimation.BlockAnimation();

				// Yields one frame at a time until the dialog's BlockingAnimation reports it is no
				// longer blocking.
				while(blockingAnimation.Blocking)
				{
					yield return null;
				}
			}
		}

		public IEnumerator SkipIntro()
		{
			if (!this.initialized)
			{
				this.init();

				// Do intro
				introAnimator.SetTrigger( "NoIntro" );

				blockingAnimation.BlockAnimation();

				while( blockingAnimation != null && blockingAnimation.Blocking )
				{
					yield return null;
				}
			}
		}

		private void init()
		{
			// Guarding on the dialog lets ShowUI call init unconditionally without instantiating a
			// second dialog.
			if(introDialog == null)
			{
				// Load dialog
				introDialog = this.Instantiator.Instantiate();

				blockingAnimation = this.introDialog.GetComponent<BlockingAnimation>();
				introAnimator = introDialog.GetComponent<UnityEngine.Animator>();

				this.initialized = true;
			}
		}

		private IEnumerator reconnect()
		{
			// Do mulligan cards
			if(!this.initialized)
			{
				this.init();
				var mulling = MulliganControl.Find();

				// The hand is sorted before its children go to both SetMulliganCards and
				// CreateMove, so both see the same order.
				this.match.Entities.Player1.Hand.SortChildren( SortUtil.SortManaToLeftEntities );
				mulling.SetMulliganCards( this.match.Entities.Player1.Hand.Children );

				StaggeredMove move = MulliganControl.CreateMove( mulling, new List<EntityComponent>( this.match.Entities.Player1.Hand.Children ), false, true, Finder.FindOrThrow<RendererManager>().GetCards( (int)RenderIndex.Background ));
				// Forwarding each Current runs the staggered move inline in the caller's
				// coroutine.
				while(move.MoveNext())
				{
					yield return move.Current;
				}
			}
		}

		public IEnumerator ShowUI(bool skipIntro)
		{
			// From the second game on, SkipIntro initializes the dialog with the NoIntro trigger,
			// which makes the following reconnect do nothing.
			if(phoenix.data.CurrentMatch.Find().GameNumber > 1)
			{
				// Skip avatar video
				IEnumerator skip = this.SkipIntro();
				while(skip.MoveNext())
				{
					yield return skip.Current;
				}
			}

			IEnumerator catchup = reconnect();
			while (catchup.MoveNext())
				yield return catchup.Current;

			this.init();
			MulliganControl muli = MulliganControl.Find();
			// Button states are set before the ShowUI trigger reveals the buttons.
			muli.SetButtonStates();
			// Pop up UI
			introAnimator.SetTrigger( "ShowUI" );

			blockingAnimation.BlockAnimation();
			while(blockingAnimation.Blocking)
			{
				yield return null;
			}
		}

		public void DismissChoice()
		{
			// The dialog may never have been created, for example when observing, so the trigger
			// is sent only if an Animator exists.
			if(this.introAnimator != null)
			{
				this.introAnimator.SetTrigger("DismissButtons");
			}
		}

		public IEnumerator Keep()
		{
			// Without a dialog there is nothing to dismiss, so the coroutine ends at once.
			if(this.introDialog == null)
			{
				yield break;
			}

			introAnimator.SetTrigger("DismissButtons");
			blockingAnimation.BlockAnimation();
			while(blockingAnimation != null && blockingAnimation.Blocking)
			{
				yield return null;
			}
		}

		public void DestroyIntro()
		{
			// After destruction, Unity's overloaded equality makes introDialog compare equal to
			// null, so Keep returns early and a later init would instantiate a fresh dialog.
			UnityEngine.Object.Destroy(introDialog);
		}

		public IEnumerator AnimateAndEnableAvatars()
		{
			ShowPlaymatHUD(true);

			// This snapshot of background render visibility supplies each avatar's configuration
			// to playEffectOnPlayer.
			Dictionary<DataComposition, VisibilityConfiguration> initial = this.manager.GetCards( ( int )RenderIndex.Background );

			Command effectOnPlayer1;
			// Only an avatar not yet shown gets an entry effect; otherwise a Noop keeps the
			// parallel pair uniform.
			if (!this.player1EntityPositionRequester.ShowEntity)
			{
				GameObject avatarEffectPrefab;
				avatarEffectPrefab = (this.match.Player1Entity.IsUsingPremiumAvatar()) ? this.PremiumAvatarInEffectP1 : this.AvatarInEffect;

				effectOnPlayer1 = this.playEffectOnPlayer( initial, this.match.Player1Entity, avatarEffectPrefab )
				.Then(()=>{ this.player1EntityPositionRequester.ShowEntity = true; }).AsCommand();
			}
			else
			{
				effectOnPlayer1 = new Noop();
			}


			Command effectOnPlayer2;
			if( !this.player2EntityPositionRequester.ShowEntity )
			{
				GameObject avatarEffectPrefab;
				avatarEffectPrefab = (this.match.Player2Entity.IsUsingPremiumAvatar()) ? this.PremiumAvatarInEffectP2 : this.AvatarInEffect;

				// Player 2's effect starts 0.1 seconds after player 1's, and its avatar is forced
				// visible once the effect ends.
				effectOnPlayer2 = new Wait(0.1f)
				.Then(this.playEffectOnPlayer( initial, this.match.Player2Entity, avatarEffectPrefab ))
				.Then(() => { this.player2EntityPositionRequester.ShowEntity = true; }).AsCommand();
			}
			else
			{
				effectOnPlayer2 = new Noop();
			}

			// Both commands are yielded as one so the two entry effects overlap.
			yield return new ExecuteParallel( effectOnPlayer1, effectOnPlayer2 );
		}

		public IEnumerator KillAvatar( int killedPlayer, string alternateEffect=""  )
		{
			Dictionary<DataComposition, VisibilityConfiguration> initial = this.manager.GetCards( ( int )RenderIndex.Background );
			GameObject deathEffect;
			// A named alternate effect is loaded from Resources; only the default death effect
			// shakes the camera.
			if (!string.IsNullOrEmpty(alternateEffect))
			{
				deathEffect = Resources.Load(Path.Combine(DeathEffectPrefabFolder, alternateEffect)) as GameObject;
			}
			else
			{
				deathEffect = this.AvatarDeathEffect;
				DoCameraShake();
			}

			// A 2D alternate effect plays at the shared anchor whatever killedPlayer is. Otherwise
			// 1 selects player 1, and any other value, such as 2 or 0, selects player 2.
			if (deathEffect.GetComponent<Is2DAlternateVictoryDefeat>() != null)
			{
				IEnumerator playEffect = create2DAlternateVictoryDefeat(deathEffect);
				while (playEffect.MoveNext())
					yield return playEffect.Current;
			}
			else if (killedPlayer == 1)
			{
				IEnumerator effectOnPlayer1 = this.playEffectOnPlayer( initial, this.match.Player1Entity, deathEffect );
				while (effectOnPlayer1.MoveNext())
					yield return effectOnPlayer1.Current;
			}
			else
			{
				IEnumerator effectOnPlayer2 = this.playEffectOnPlayer( initial, this.match.Player2Entity, deathEffect );
				while (effectOnPlayer2.MoveNext())
					yield return effectOnPlayer2.Current;
			}
		}

		private IEnumerator create2DAlternateVictoryDefeat(GameObject effectToPlay)
		{
			// Enables the anchor's BoxCollider before the effect is spawned under it.
			Alternate2DVictoryDefeatAnchor.GetComponent<BoxCollider>().enabled = true;
			GameObject go = (GameObject)GameObject.Instantiate(effectToPlay);
			// The instance is parented to the anchor with its local transform zeroed.
			go.ParentToAndZero(Alternate2DVictoryDefeatAnchor);
			BlockingAnimation blockingAnim = go.GetComponent<BlockingAnimation>();
			blockingAnim.BlockAnimation();
			while (blockingAnim.Blocking)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Helper function to trigger the play of an EffectManager.EffectObject
		/// </summary>
		/// <param name="initial">Visibility configurations of the rendered cards</param>
		/// <param name="playerEntity">The player entity to play the effect on</param>
		/// <param name="effectToPlay">The effect prefab</param>
		private IEnumerator playEffectOnPlayer( IDictionary<DataComposition, VisibilityConfiguration> initial,
		                                        EntityComponent playerEntity, GameObject effectToPlay )
		{
			// Any entity other than Player1Entity, including null, uses player 2's requester.
			var positionRequester = (playerEntity == match.Player1Entity) ? 
				this.player1EntityPositionRequester : this.player2EntityPositionRequester;

			if (playerEntity != null && initial.ContainsKey( playerEntity ))
			{
				EffectObject player1Effect = EffectManager.Get().CreateEffect( playerEntity,
				                                                               effectToPlay,
				                                                               initial[playerEntity],
				                                                               false, false);
				// Each frame while the effect blocks, ShowEntity mirrors !Hidden so the avatar
				// appears or vanishes in step with the effect. The final assignment applies the
				// state the effect ends in.
				while (player1Effect.Blocking)
				{
					positionRequester.ShowEntity = !player1Effect.Hidden;
					yield return null;
				}
				positionRequester.ShowEntity = !player1Effect.Hidden;
			}
			else
			{
				// Without a visibility entry no effect can play, so the avatar is shown rather
				// than left hidden.
				positionRequester.ShowEntity = true;          

				Debug.LogWarningFormat( "Initial doesn't contain {0}", playerEntity );
			}
		}

		public void SetInitialAvatarVisibility( bool isGameInProgress )
		{
			if (isGameInProgress)
			{
				this.player1EntityPositionRequester.ShowEntity = true;
				this.player2EntityPositionRequester.ShowEntity = true;
			}
			else
			{
				this.player1EntityPositionRequester.ShowEntity = false;
				// In a fresh game player 1 starts hidden, and player 2 is hidden only with a
				// premium avatar, leaving both to be revealed by their entry effects.
				this.player2EntityPositionRequester.ShowEntity = !match.Player2Entity.IsUsingPremiumAvatar();
			}
			
		}

		private static void DoCameraShake()
		{
			// Plays the avatar-death shake on the main camera's CameraShakeAnim.
			CameraShakeAnim shake = Camera.main.GetComponent<CameraShakeAnim>();
			shake.AvatarDeath();
		}
	}
}
