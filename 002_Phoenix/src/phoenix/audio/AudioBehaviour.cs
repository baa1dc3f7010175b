using UnityEngine;

using solnerex.core.commands;
using phoenix.audio;
using phoenix.audio.commands;


namespace phoenix.audio
{
	public class AudioBehaviour : MonoBehaviour
	{
		public bool PlayAttached;

		public bool DoStopCategory = false;

		[SerializeField, Tooltip( "If selected, wlll stop other audio from the named category before playing the sound.")]
		public string CategoryToStop;


		protected void playOrStop(string sound, bool play)
		{
			// Null or empty names are ignored for both play and stop.
			if (string.IsNullOrEmpty(sound)) return;

			if (play)
			{
				// If we have a string assigned for CategoryToStop, make sure the playing sound is the same category, then stop it
				if (!string.IsNullOrEmpty(CategoryToStop) && CategoryToStop == AudioController.GetAudioItem(sound).category.Name)
				{
					// This runs only when the sound's own category matches CategoryToStop. It
					// comes before the play command, so the new sound is not stopped with the
					// rest.
					AudioController.StopCategory( CategoryToStop );
				}

				// Execute the command to play this sound
				CommandUtil.Execute( new PlayAudio( sound, this.transform, PlayAttached ) );
			}
			else
				AudioController.Stop(sound);
		}
	}
}
