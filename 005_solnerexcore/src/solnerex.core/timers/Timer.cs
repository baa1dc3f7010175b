using System;
using JsonFx.Json;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.timers
{
    /// A countdown as the server sends it: the seconds left when it was sent, whether it runs, and when the client
    /// shows and activates it. It counts down on the client's clock from the moment it arrived.
    public class Timer : IVersionedModel
    {
        /// <summary>
        /// Taken when the object is built, as the message is read. It uses the unscaled clock, so
        /// pausing or slowing game time does not slow the countdown.
        /// </summary>
        readonly float received = Time.unscaledTime;
        float? stoppedAt;

        [JsonName("remaining")]
        public double Remaining { get; set; }

        [JsonName("running")]
        public bool Running { get; set; }

        [JsonName("paused")]
        public bool Paused { get; set; }

        /// Seconds left at which the timer is shown.
        [JsonName("showAt")]
        public double ShowAt { get; set; }

        /// Seconds left at which the timer's countdown starts.
        [JsonName("activeAt")]
        public double ActiveAt { get; set; }

        /// The time left.
        public TimeSpan Current
        {
            get
            {
                // A timer that is not counting and was never stopped shows Remaining exactly as
                // sent.
                if (stoppedAt == null && (!Running || Paused)) return TimeSpan.FromSeconds(Remaining);
                var now = stoppedAt ?? Time.unscaledTime;
                // This is the time elapsed since arrival, frozen at stoppedAt once stopped. It is
                // not clamped: 5 s sent and 7 s elapsed gives -2 s.
                return TimeSpan.FromSeconds(Remaining - (now - received));
            }
        }

        /// Changes as the time left goes down, a tenth of a second at a time.
        public ulong Version
        {
            // Tenths of a second counted down. For example, 30 s sent and 2.34 s elapsed gives 23.
            // A paused timer keeps its number.
            get { return (ulong)Math.Max(0, Math.Round((Remaining - Current.TotalSeconds) * 10)); }
        }

        /// Stops the countdown where it is.
        public void Stop()
        {
            // Only a counting timer records where it stopped. A paused timer keeps showing
            // Remaining, and a second Stop leaves the first freeze as it was.
            if (Running && !Paused) stoppedAt = Time.unscaledTime;
            Running = false;
        }
    }
}
