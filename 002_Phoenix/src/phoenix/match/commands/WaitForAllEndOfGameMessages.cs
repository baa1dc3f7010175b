using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.products;
using phoenix.data;
using UnityEngine;

namespace phoenix.match.commands
{
    /// Waits until the server's end-of-game messages for the current match have come, then holds the rewards they carry.
    public class WaitForAllEndOfGameMessages : Command, IFailable
    {
        /// <summary>
        /// Seconds of Time.time, which is scaled game time, so a changed time scale stretches or
        /// shortens the wait.
        /// </summary>
        public const float Timeout = 10;

        public readonly List<IHasRewards> Rewards = new List<IHasRewards>();

        private ErrorInfo error = ErrorInfo.NONE;

        protected override IEnumerator execute()
        {
            var currentMatch = Finder.FindOrThrow<CurrentMatch>();
            float startTime = Time.time;

            // A player's game ends with its completion (rewards and all); an observer's with the game's end or its leaving.
            while (currentMatch.IsObserving
                ? currentMatch.EndMsg == null && currentMatch.ObservingMsg == null && currentMatch.EndNotification == null
                : currentMatch.EndNotification == null)
            {
                if (Time.time - startTime > Timeout)
                {
                    Debug.LogWarningFormat("End of game messages for {0} did not arrive in time.", currentMatch.GameID);
                    // The command still finishes; only Status reports the timeout, and Rewards
                    // stays empty.
                    error = ErrorInfo.TIMEOUT;
                    yield break;
                }
                yield return null;
            }

            // An observer can leave the loop with only EndMsg or ObservingMsg set, so the end
            // notification may still be null here.
            if (currentMatch.EndNotification != null)
            {
                Rewards.Add(currentMatch.EndNotification);
            }
            // Read once after the wait; it is never waited for.
            if (currentMatch.AdvancedCampaignNotification != null)
            {
                Rewards.Add(currentMatch.AdvancedCampaignNotification);
            }
        }

        public ErrorInfo Status()
        {
            return error;
        }

        bool IFailable.Completed
        {
            get { return Completed; }
        }
    }
}
