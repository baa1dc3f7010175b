using phoenix.preferences;
using UnityEngine;

namespace phoenix
{
    /// The audio and video preferences panel of the options dialog: closed, and its volumes put back to their defaults.
    public class AudioVideoPreferences : MonoBehaviour
    {
        public void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Restores only the music, effects, ambience and card volumes.
        /// </summary>
        public void Reset()
        {
            foreach (var volume in new[] { Prefs.Instance.MusicVolume, Prefs.Instance.SFXVolume, Prefs.Instance.AmbienceVolume, Prefs.Instance.CardVolume })
            {
                volume.Set(volume.Default);
            }
        }
    }
}
