/*
 * Plays a movie once its MovieModel is available. Background audio is stopped at start. Then the
 * first of start or modelChanged that sees a model launches a single coroutine. On mobile that
 * coroutine plays a fixed full-screen file. Otherwise it loads the model's texture and plays it
 * with the model's audio, and may be skipped by any press or key. Every path ends in complete,
 * which stops audio and cleans up the context object.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.errorInfo;
using solnerex.core.input;
using solnerex.core.movie.renderers;
using phoenix.command;
using UnityEngine;
using Input = UnityEngine.Input;

namespace phoenix.video
{
	public class VideoPlayer : Subscriber<MovieModel>, IHandleErrorInfo
	{
		private InputManager input;
	    
		/// <summary>
		/// Name of the context object removed in complete.
		/// </summary>
		[SerializeField] private string context = "VideoContext";
		
		[SerializeField] private bool isSkippable = true;
		
		[SerializeField] private MovieRenderer movieRenderer = null;
		private bool hitError = false;
		private bool initialized = false;
		
		public AudioListener AudioListener
	    {
		    get
		    {
			    return GetComponent<AudioListener>();
		    }
	    }
		
		protected override void start()
		{
			base.start();

			input = InputManager.Find();

			var backgroundAudio = solnerex.core.Finder.FindOrThrow<solnerex.core.audio.components.BackgroundAudio>();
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

		/// <summary>
		/// The initialized flag ensures the coroutine is started at most once, even though both
		/// start and modelChanged call this.
		/// </summary>
		private void initIfNeeded()
		{
			if(initialized)
				return;

			if(model == null)
				return;

			StartCoroutine(loadAndPlayMovie());

			initialized = true;
		}

		private IEnumerator loadAndPlayMovie()
		{
			if (Application.isMobilePlatform) {
				Handheld.PlayFullScreenMovie("videos/dwdsplash.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
				complete();
				yield break;
			}
			
			// Passing this as the error handler routes load failures to Handle, which sets
			// hitError so playback is skipped.
			var load = movieRenderer.GetLoadCommand(model.MovieTexture, this);
			yield return CommandUtil.Execute(load);

			//if everythings gone ok it is safe to play the movie
			if(!hitError)
			{
				//get command for rendering the movie
				var playCommand = new InterruptableCommand(movieRenderer.GetPlayCommand());

				AudioController.Play(model.AudioClip);

				//if it is skippable check for click (this must be done in update to ensure the players input is handled correctly)
				while(playCommand.MoveNext())
				{
					var skip = false;
					if(isSkippable)
					{
						// Input is checked again before each step of the play command, so a press
						// during any frame of playback is caught.
						skip = input.AnyPressStarted || Input.anyKeyDown;
					}
					if(skip)
					{
						movieRenderer.Stop();
						playCommand.Interrupt();
					}
					else
					{
						yield return playCommand.Current;
					}
				}
			}

			//ok we have finished so cleanup
			complete();
		}

		private void complete()
		{
			AudioController.StopAll();
			ContextObjectUtil.CleanupContextObject(context);
		}

		/// <summary>
		/// Only records that an error happened. loadAndPlayMovie reads the flag after the load
		/// command finishes.
		/// </summary>
		public void Handle(solnerex.core.ErrorInfo error)
		{
			Debug.LogErrorFormat("VideoPlayer error: {0}", error);
			hitError = true;
		}
	}
}
