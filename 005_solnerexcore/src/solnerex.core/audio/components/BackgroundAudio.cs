using UnityEngine;

namespace solnerex.core.audio.components
{
    /// The scene's background sound: music and ambience, one audio source a channel.
    public class BackgroundAudio : MonoBehaviour
    {
        public AudioSource[] GetChannels()
        {
            return GetComponentsInChildren<AudioSource>();
        }
    }
}
