using System.Collections;
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.audio.commands
{
    /// Plays an audio item through the AudioController and ends when it has played out or was interrupted (which stops it).
    public class PlayAudio : Command, IInterruptable
    {
        private readonly string audioItemID;
        private AudioSource source;
        private bool interrupted;

        public PlayAudio(string audioItemID)
        {
            this.audioItemID = audioItemID;
        }

        public string AudioItemID { get { return audioItemID; } }

        public bool Playing { get { return source != null && source.isPlaying; } }

        public bool Interrupted { get { return interrupted; } }

        public void Interrupt()
        {
            interrupted = true;
            if (source != null)
            {
                source.Stop();
            }
        }

        protected override IEnumerator execute()
        {
            if (interrupted)
            {
                yield break;
            }
            source = AudioController.Play(audioItemID);
            while (!interrupted && source != null && source.isPlaying)
            {
                yield return null;
            }
        }
    }
}
