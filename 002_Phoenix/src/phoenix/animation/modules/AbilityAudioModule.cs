using phoenix.audio.commands;
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.animation.modules
{
    /// Plays an ability's sound on the effect object it sits on, and stops it when the effect goes.
    public class AbilityAudioModule : MonoBehaviour
    {
        private PlayCardVOAudio sound;

        public void Initialize(string audioItemID, CardVOAudioType type)
        {
            sound = new PlayCardVOAudio(audioItemID, type, transform);
            CommandUtil.Execute(sound);
        }

        private void OnDestroy()
        {
            if (sound != null)
            {
                sound.Interrupt();
            }
        }
    }
}
