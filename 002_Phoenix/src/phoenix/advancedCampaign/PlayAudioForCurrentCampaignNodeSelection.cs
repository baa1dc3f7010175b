/*
 * Plays the audio item attached to the selected node, each time the selection data changes.
 * dirtyUpdate reads the selected composition's AudioItemData and calls startPlaying. startPlaying
 * stops any held command and chains a short Wait before a PlayAudio, so only one command is held
 * at a time. With suppressRepeatPlay on, items that finished without interruption are recorded and
 * not played again. When the campaign context reports a won match, start opens a delay window;
 * during it, selection changes stop audio, and a coroutine re-runs dirtyUpdate once the window
 * closes.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data;
using phoenix.audio.commands;
using phoenix.command;
using phoenix.data.audio;
using phoenix.data.context;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.advancedCampaign
{
	
	public class PlayAudioForCurrentCampaignNodeSelection : VersionedSubscriber<SelectedData>
	{
		/// <summary>
		/// Seconds between a play request and the audio starting; every play is chained after a
		/// Wait of this length.
		/// </summary>
		private const float audioDelay = 0.33F;
		
		[SerializeField] private float firstPlayDelaySecs = 3.0f;

		[SerializeField] private bool delayOnWonMatch = true;

		[SerializeField] private bool suppressRepeatPlay = true;

		/// <summary>
		/// End time of the hold-back window; NaN means no window was ever opened.
		/// </summary>
		private float delayPlayUntilTime = float.NaN;

		private PlayAudio playingAudioCmd;

		private AdvancedCampaignContext advancedCampaignContext;

		/// <summary>
		/// Audio item IDs that played through uninterrupted; with suppressRepeatPlay on,
		/// startPlaying skips them, and nothing here removes entries.
		/// </summary>
		private HashSet<string> alreadyPlayedAudioItems = new HashSet<string>();

		/// <summary>
		/// When true, startPlaying returns before stopping anything, so current audio keeps going
		/// and nothing new starts.
		/// </summary>
		public bool SupressAllPlayRequests { get; set; }

		protected override void start()
		{
			base.start();
			
			advancedCampaignContext = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");

			if (delayOnWonMatch && advancedCampaignContext.WonMatch)
			{
				delayPlaying(firstPlayDelaySecs);
			}
		}

		protected override void onDestroy()
		{
			base.onDestroy();
			
			stopIfPlaying();
		}

		protected override void dirtyUpdate()
		{
			// Inside the window a selection change silences audio instead of playing the new item.
			if (!float.IsNaN(delayPlayUntilTime) && Time.time < delayPlayUntilTime)
			{
				stopIfPlaying();
				return;
			}

			updateCurrentPlayingState();
		}

		/// <summary>
		/// Unlike dirtyUpdate, this restarts the selected item even when it is already the held
		/// command, and ignores the delay window.
		/// </summary>
		public void Event_StartPlaying()
		{
			var playItemID = getCurrentSelectedAudioItemID();

			if (playItemID != null)
			{
				startPlaying(playItemID);
			}
		}

		public void Event_StopPlaying()
		{
			stopIfPlaying();
		}

		private void updateCurrentPlayingState()
		{
			var currentPlayItemID = getCurrentSelectedAudioItemID();

			if (currentPlayItemID != null)
			{
				if (isCurrentlyPlaying(currentPlayItemID))
				{
					startPlaying(currentPlayItemID);
				}
			}
			else
			{
				stopIfPlaying();
			}
		}

		/// <summary>
		/// True when nothing is held or the held command is for another item; only then does the
		/// caller restart playback.
		/// </summary>
		private bool isCurrentlyPlaying(string audioItemID)
		{
			// if we are not currently playing this audio item then replay it
			return playingAudioCmd == null || playingAudioCmd.AudioItemID != audioItemID;
		}

		private string getCurrentSelectedAudioItemID()
		{
			if (model == null)
			{
				// No data model, so nothing to play.
				return null;
			}

			if (model.Selected == null)
			{
				// Nothing selected yet.
				return null;
			}

			var ontologyAudioItemData = model.Selected.TryGetOne<AudioItemData>();

			if (ontologyAudioItemData == null)
			{
				// Nothing to play.
				return null;
			}

			return ontologyAudioItemData.AudioItemID;
		}

		private void startPlaying(string audioItemID)
		{
			if (SupressAllPlayRequests)
			{
				return;
			}

			// Stopping comes before the repeat check, so asking for an already played item still
			// silences whatever was playing.
			stopIfPlaying();

			if (suppressRepeatPlay && alreadyPlayedAudioItems.Contains(audioItemID))
			{
				return;
			}
			
			playingAudioCmd = new PlayAudio(audioItemID);
			
			// The ID is recorded only if the command ran to its end without interruption, so an
			// item cut off by a selection change can play again later.
			StartCoroutine((new Wait(audioDelay))
				.Then(playingAudioCmd
					.Then(cmd => suppressRepeatPlay && !cmd.Interrupted,
						() => alreadyPlayedAudioItems.Add(audioItemID))));
		}

		private void delayPlaying(float delaySecs)
		{
			// Once the While sees the window has passed, dirtyUpdate runs once; nothing is held
			// then, so the current selection starts playing.
			delayPlayUntilTime = Time.time + delaySecs;

			StartCoroutine((new While(() => Time.time < delayPlayUntilTime))
				.Then(dirtyUpdate));
		}

		private void stopIfPlaying()
		{
			// Only a live, not yet interrupted command is interrupted, but the reference is
			// cleared in every case.
			if (playingAudioCmd != null && playingAudioCmd.Playing && !playingAudioCmd.Interrupted)
			{
				playingAudioCmd.Interrupt();
			}

			playingAudioCmd = null;
		}
	}
}
