/*
 * Yields null once per frame for the given frame count, then waits on unscaled time, so a changed
 * time scale does not stretch the seconds.
 */
using System.Collections;
using UnityEngine;

namespace solnerex.core.commands
{
    /// Waits the given frames, then the given seconds of unscaled time.
    public class WaitForFramesAndSeconds : Command
    {
        readonly int frames;
        readonly float seconds;

        public WaitForFramesAndSeconds(int frames, float seconds)
        {
            this.frames = frames;
            this.seconds = seconds;
        }

        protected override IEnumerator execute()
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
            // The seconds start counting only after the frames: with frames 2 and seconds 0.5, the
            // wait ends half a second after the two frames are done.
            float until = Time.unscaledTime + seconds;
            while (Time.unscaledTime < until)
            {
                yield return null;
            }
        }
    }
}
