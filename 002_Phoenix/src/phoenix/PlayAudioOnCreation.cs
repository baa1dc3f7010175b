using UnityEngine;

namespace phoenix
{
	/// <summary>
	/// This component will play a sound of the given name when the GameObject it is attached to is created
	/// </summary>
	public class PlayAudioOnCreation : phoenix.audio.AudioBehaviour
	{
		public string SoundName = string.Empty;


		/// <summary>
		/// This needs to be OnEnable rather than Awake so that the audio properties can be set after this object is instantiated
		/// </summary>
		void OnEnable()
		{
			// This runs on every enable, not only creation, so re-enabling replays the sound. An
			// empty name plays nothing.
			playOrStop( SoundName, true );
		}
	}
}
