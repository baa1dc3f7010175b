/*
 * Gives event hooks public methods to play or stop a named sound through the base class, or to
 * stop a whole audio category.
 */
using UnityEngine;

namespace phoenix.audio
{
    public class PlayAudioOnEvent : AudioBehaviour
    {
        [Tooltip("Sound for PlayDefault() triggers, other sounds can be played with Play(string soundName)")]
        public string SoundName = string.Empty;

        public void PlayDefault()
        {
            Play(SoundName);
        }

        public void StopDefault()
        {
            Stop(SoundName);
        }

        public void Play(string soundName)
        {
            playOrStop(soundName, true);
        }

        public void Stop(string soundName)
        {
            playOrStop(soundName, false);
        }

        public void StopAudioCategory(string category)
        {
            // Goes straight to AudioController instead of playOrStop.
            AudioController.StopCategory(category);
        }

    }
}
