/*
 * Waits on scaled game time, counted from when execution starts, yielding once per frame; zero or
 * negative seconds end at once without yielding.
 */
using System.Collections;
using UnityEngine;

namespace solnerex.core.commands
{
    /// Waits the given seconds of game time.
    public class Wait : Command
    {
        readonly float seconds;

        public Wait(float seconds)
        {
            this.seconds = seconds;
        }

        protected override IEnumerator execute()
        {
            float until = Time.time + seconds;
            while (Time.time < until)
            {
                yield return null;
            }
        }
    }
}
