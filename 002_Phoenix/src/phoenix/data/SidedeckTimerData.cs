using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.data
{
    public class SidedeckTimerData : DataComponent
    {
        /// <summary>
        /// This time is in terms of UnityEngine.Time.unscaledTime, not DateTime.
        /// The calculation must be based on unscaled time so that it is independent
        /// of the speed of the game so that it always lines up with the server's time.
        /// </summary>
        private float endTime;

        public void Set(long startTimeStamp, long endTimeStamp)
        {
            // The gap is divided by 1000 to get seconds: stamps 30000 apart give 30.
            float totalDuration = (float)(endTimeStamp - startTimeStamp) / 1000f;
            UnityEngine.Debug.Log(string.Format("Selection timer data set, {0} second(s) remaining to make selection.", totalDuration));
            // Only the duration comes from the timestamps; the countdown starts from the local
            // unscaled time at this call.
            endTime = UnityEngine.Time.unscaledTime + totalDuration;
        }

        // Returns a value between 0 and 1.
        public float PercentOfWarning(float warnSeconds)
        {
            float timeLeft = remainingSeconds;
            // Zero until time left reaches warnSeconds, then rising toward 1. Example: warnSeconds
            // 10 with 4 left gives 0.6; past the end clamps to 1.
            float warnSecondsPercent = (timeLeft > warnSeconds) ? 0 : 1 - timeLeft / warnSeconds;
            return Mathf.Clamp01(warnSecondsPercent);
        }

        private float remainingSeconds
        {
            get { return endTime - UnityEngine.Time.unscaledTime; }
        }
    }
}
