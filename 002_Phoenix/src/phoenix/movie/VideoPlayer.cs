/*
 * Plays the movie described by a subscribed MovieModel once, when the model is present at start or
 * arrives later. It loads the texture, stops early if the renderer reported an error through
 * Handle, then plays the movie and its audio while watching for input to skip. Start also stops
 * every background audio channel. On finish, skip or error it clears Playing, stops all
 * AudioController audio and cleans up the context object.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.audio.components;
using solnerex.core.commands;
using solnerex.core.errorInfo;
using solnerex.core.input;
using phoenix.command;
using UnityEngine;

namespace phoenix.movie
{
	public class VideoPlayer: Subscriber<MovieModel>, IHandleErrorInfo
	{
		public bool Playing { get; private set; }

		[SerializeField]
		private string context = "VideoContext";
		[SerializeField]
		private MovieRenderer movieRenderer;
		[SerializeField]
		private bool isSkippable = true;

		private InputManager input;
		private bool hitError;
		/// <summary>
		/// Set once loading starts, so later model changes do not restart the movie.
		/// </summary>
		private bool initialized;

		protected override void onEnable()
		{
			Playing = true;
		}

		protected override void onDisable()
		{
			Playing = false;
		}

		protected override void start()
		{
			base.start();
			input = Finder.FindOrThrow<InputManager>();
			
			var backgroundAudio = Finder.FindOrThrow<BackgroundAudio>();
			foreach (var channel in backgroundAudio.GetChannels())
			{
				channel.Stop();
			}

			initIfNeeded();
		}

		protected override void modelChanged()
		{
			base.modelChanged();
			initIfNeeded();
		}

		private void initIfNeeded()
		{
			if (initialized || model == null)
			{
				return;
			}
			StartCoroutine(loadAndPlayMovie());
			initialized = true;
		}

		private IEnumerator loadAndPlayMovie()
		{
			var loadCommand = movieRenderer.GetLoadCommand(model.MovieTexture, this);
			// Drives the load enumerator by hand so its yields pass through this coroutine; Handle
			// may set hitError during it.
			while (loadCommand.MoveNext()) { yield return loadCommand.Current; }

			if (hitError)
			{
				CompleteAndCleanup();
				yield break;
			}

			var playCommand = new InterruptableCommand(movieRenderer.GetPlayCommand(false));
			// An empty category name falls back to Cinematics, and a category that does not exist
			// yet is created.
			var movieCategoryName = !string.IsNullOrEmpty(model.AudioCategory) ? model.AudioCategory : "Cinematics";
			var movieCategory = AudioController.GetCategory(movieCategoryName) ?? AudioController.NewCategory(movieCategoryName);
			movieRenderer.PlayMovieAudio(movieCategory);
			if (!string.IsNullOrEmpty(model.AudioClip))
			{
				AudioController.Play(model.AudioClip);
			}
			
			while (playCommand.MoveNext())
			{
				// A press or key stops the renderer and interrupts the command; the loop then
				// calls MoveNext again without yielding.
				if(isSkippable && (input.AnyPressStarted || Input.anyKeyDown))
				{
					movieRenderer.Stop();
					playCommand.Interrupt();
				}
				else
				{
					yield return playCommand.Current;
				}
			}
			CompleteAndCleanup();
		}

		private void CompleteAndCleanup()
		{
			Playing = false;
			AudioController.StopAll();
			context.CleanupContextObject(false);
			return;
		}

		public void Handle(ErrorInfo error)
		{
			Debug.LogErrorFormat("VideoPlayer error: {0}", error);
			hitError = true;
		}
	}
}
