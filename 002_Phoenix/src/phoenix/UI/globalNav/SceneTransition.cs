using System.Collections;
using phoenix.animation.commands;
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.input.compositeModule;
using solnerex.core.input.compositeModule.inputLocks;
using phoenix.analytics;
using phoenix.util;
using Command = solnerex.core.commands.Command;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using solnerex.core.match.commands;
using phoenix.match.commands.sequences.effects;

namespace phoenix.UI.globalNav
{
    /// <summary>
    /// Moves to another scene, playing outro and intro animations when the backgrounds call for
    /// them, and reporting input as locked while it runs.
    /// </summary>
    public class SceneTransition : Command, ILockInputProcessing
	{
        /// <summary>
        /// Memory freeing is skipped on devices that report this model.
        /// </summary>
        private const string NVidiaShieldTvDeviceModel = "NVIDIA SHIELD Android TV";

		private readonly PhxScenes toScene;

		//Need to setup context correctly to play a contextual animation, context for intro and outro animations
		private readonly string outroTransitionContext;
		private readonly string introTransitionContext;

		public const string ContextName = "SceneTransition";

		public SceneTransition(PhxScenes scene, string
			outroTransitionContext = "", string introTransitionContext = "")
		{
			toScene = scene;
			this.outroTransitionContext = outroTransitionContext;
			this.introTransitionContext = introTransitionContext;
        }

		/// <summary>
		/// Always true: while this command is registered as a lock, it reports input as locked.
		/// </summary>
		public bool IsInputLocked { get { return true; } }

		protected override IEnumerator execute()
		{
			TransitionMutex mutex = Finder.FindOrThrow<TransitionMutex>();
			// Refuses when a transition is under way or one to this same scene is already claimed,
			// so repeated requests for one scene run only once.
			var canTransition = !(mutex.Transitioning || mutex.TransitioningTo == toScene);

			if (!canTransition)
			{
				yield break;
			}
			// Claims the target before the first yield, so a second request for this scene made
			// meanwhile stops at the check above.
			mutex.TransitioningTo = toScene;

			var performanceMetrics = Finder.TryFind<PerformanceMetrics>();
			if (performanceMetrics != null)
			{
				performanceMetrics.UpdateScenePreUnloadMemory();
			}

			if (EventSystem.current != null)
			{
				var inputModules =
						EventSystem.current.GetComponents<CompositeInputModule>();
				if (inputModules != null)
				{
					// The lock is held through the outro and memory freeing, and released before
					// any scene loads.
					inputModules.ForEach(a => a.RegisterInputProcessingLock(this));
				}
			}

			PhxScenes fromScene = PhxScenesUtil.GetCurrentPhxScene();
			// Curtain handles its own animations
			// Playmat because it's just easier this way
			// If either the old or new scene has a curtain background, animate
			// CurtainLike changes the background like a curtain - such that we don't
			// needs a Outro animation again if we are going back to a curtain background type scene.
			bool showOutro = (toScene == PhxScenes.Playmat || fromScene == PhxScenes.Playmat
			                                               || sceneHasCurtainBackground(toScene) ||
			                                               sceneHasCurtainLikeBackground(toScene)
			                                               || sceneHasCurtainLikeBackground(fromScene))
				&& !sceneHasCurtainBackground(fromScene);
			// Example: Playmat to Rewards plays the outro. Leaving Rewards, a curtain scene, never
			// does, whatever the target.
			if (showOutro)
			{
				yield return playOutroAnimation();
            }

			// Every other device frees memory before the next scene loads.
			if (SystemInfo.deviceModel != NVidiaShieldTvDeviceModel)
			{
				yield return new PhoenixFreeMemoryCommand();
			}

			if (performanceMetrics != null)
			{
				performanceMetrics.UpdateScenePostUnloadMemory();
				performanceMetrics.UpdateNextScenePreLoadMemory();
			}

			if (EventSystem.current != null)
			{
				var inputModules =
						EventSystem.current.GetComponents<CompositeInputModule>();
				if (inputModules != null)
				{
					inputModules.ForEach(a => a.UnregisterInputProcessingLock(this));
				}
			}

			// Only use the curtain as a loading screen on mobile.
			// Ensures that we skip the scene transition visits if the target scene is Curtain, or we are loading from
			// within it.
			if (Application.isMobilePlatform
				&& showOutro
				&& toScene != PhxScenes.Curtain && fromScene != PhxScenes.Curtain)
			{
				string curtainScene = PhxScenesUtil.GetSceneNameForPhxScene(PhxScenes.Curtain);
				// Loads the curtain as a stand-alone loading scene, and the loop waits until it is
				// fully in before the target load starts.
				AsyncOperation mobileLoadingScreen = SceneManager.LoadSceneAsync(curtainScene);
				mobileLoadingScreen.allowSceneActivation = true;

				while (!mobileLoadingScreen.isDone)
					yield return null;

				if (SystemInfo.deviceModel != NVidiaShieldTvDeviceModel)
				{
					yield return new PhoenixFreeMemoryCommand();
				}
			}

			string toSceneName = PhxScenesUtil.GetSceneNameForPhxScene(toScene);
			// Single mode unloads every open scene, including the curtain loaded above.
			SceneManager.LoadScene(toSceneName, LoadSceneMode.Single);

			// Wait a frame for awake calls to resolve before doing anything else
			yield return null;

			// Record our post load memory and generate a scenechange message with both from and to scenes and time.
			if (performanceMetrics != null)
			{
				performanceMetrics.UpdateScenePostLoadMemory();
				// The scene change is only logged when performance metrics exist.
				AnalyticsManager.LogSceneChangeMessage(toScene.ToString(), fromScene.ToString());
			}

			// Show the intro animation:
			// - from a non-curtain background to a curtain background, show the intro
			// -  We need to also check if we are going back from a curtainlike to a curtain background scene so we can also play the intro animation.
			bool showIntro = (showOutro && !sceneHasCurtainBackground(toScene))
				|| (sceneHasCurtainBackground(fromScene) && !sceneHasCurtainBackground(toScene));
			// Example: Playmat to Rewards has an outro but no intro, because Rewards is a curtain
			// scene. Rewards to Playmat has an intro only.
			if (showIntro)
			{
				yield return playIntroAnimation();
			}

            // Only reached when every step finished. Clearing the claim lets this scene be
            // requested again.
            Finder.FindOrThrow<TransitionMutex>().TransitioningTo = PhxScenes.NONE;
        }

		private IEnumerator playOutroAnimation()
		{
			// A null or empty context plays the generic outro; otherwise the contextual one plays.
			if (string.IsNullOrEmpty(outroTransitionContext))
			{
				yield return new PlayGenericOutroAnimation().WithBlockingInputContext();
			}
			else
			{
				yield return
					new PlayContextualBlockingAnimations(outroTransitionContext, 30f)
						.WithBlockingInputContext();
			}
		}

		private IEnumerator playIntroAnimation()
		{
			// A null or empty context plays the generic intro; otherwise the contextual one plays.
			if (string.IsNullOrEmpty(introTransitionContext))
			{
				yield return new PlayGenericIntroAnimation().WithBlockingInputContext();
			}
			else
			{
				yield return
					new PlayContextualBlockingAnimations(introTransitionContext, 30f)
						.WithBlockingInputContext();
			}
		}

		/// <summary>
		/// Scenes drawn on the curtain background. Leaving one of these never plays an outro.
		/// </summary>
		private static bool sceneHasCurtainBackground(PhxScenes scene)
		{
			switch (scene)
			{
				case PhxScenes.QuestProgression:
				case PhxScenes.Reconnect:
				case PhxScenes.Rewards:
				case PhxScenes.SideboardWaitingLobby:
				case PhxScenes.CardChanges:
				case PhxScenes.ChestlessRewards:
					return true;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Arriving at or leaving one of these plays an outro, unless the source scene has a
		/// curtain background.
		/// </summary>
		private static bool sceneHasCurtainLikeBackground(PhxScenes scene)
		{
			switch (scene)
			{
				case PhxScenes.AdvancedCampaign:
				case PhxScenes.Events:
				case PhxScenes.Tournaments:
					return true;
				default:
					return false;
			}
		}
		
		public override string ToString()
		{
			return string.Format("[SceneTransition: toScene={0}]", toScene);
		}
	}
}
