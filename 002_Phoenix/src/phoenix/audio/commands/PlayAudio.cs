/*
 * Wraps one AudioController playback as a Command whose coroutine lasts as long as the sound, so a
 * sequence of commands can wait on it. Interrupt and execute share the interrupted flag and the
 * source. An interrupt before execute means nothing is played. One during execute stops the
 * source, and the wait ends on the next frame.
 */
using System.Collections;
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.audio.commands
{
    /// Plays an audio item through the AudioController and ends when it has played out or was interrupted (which stops it).
    public class PlayAudio : Command, IInterruptable
    {
        private readonly string audioItemID;
        private readonly Transform at;
        private readonly bool attached;
        private AudioSource source;
        private bool interrupted;

        public PlayAudio(string audioItemID)
        {
            this.audioItemID = audioItemID;
        }

        /// Plays the item where the transform is, following it when attached.
        public PlayAudio(string audioItemID, Transform at, bool attached) : this(audioItemID)
        {
            this.at = at;
            this.attached = attached;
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
            source = at == null ? AudioController.Play(audioItemID) : AudioController.Play(audioItemID, at);
            // Reparenting with worldPositionStays true keeps the source where Play placed it and
            // makes it follow the transform from then on; without a transform, attached has no
            // effect.
            if (attached && at != null)
            {
                source.transform.SetParent(at, true);
            }
            // Checked once per frame, so a source that has stopped or become null ends the
            // command.
            while (!interrupted && source != null && source.isPlaying)
            {
                yield return null;
            }
        }
    }
}
