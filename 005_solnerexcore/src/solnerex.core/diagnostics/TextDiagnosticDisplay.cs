/*
 * Measures frames by unscaled delta time and keeps a count, a total time and the lowest rate since
 * Reset. The figures accumulate even while the label is hidden, but the label is written only
 * while it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace solnerex.core.diagnostics
{
    /// Shows the frame rate (now, lowest and average since the last Reset) in a label that can be hidden.
    public class TextDiagnosticDisplay : MonoBehaviour
    {
        [SerializeField]
        private Text label;

        private int frames;
        private float totalTime;
        private float lowestFps = float.MaxValue;

        public bool Visible
        {
            get { return label.enabled; }
            set { label.enabled = value; }
        }

        public void Reset()
        {
            frames = 0;
            totalTime = 0;
            lowestFps = float.MaxValue;
        }

        private void Update()
        {
            // A zero delta would divide by zero below, so such frames are left out of every
            // figure.
            if (Time.unscaledDeltaTime <= 0)
            {
                return;
            }
            float fps = 1 / Time.unscaledDeltaTime;
            frames++;
            totalTime += Time.unscaledDeltaTime;
            lowestFps = Mathf.Min(lowestFps, fps);
            if (label != null && label.enabled)
            {
                // The average is frames over total time, not a mean of per-frame rates: 120 frames
                // in 2.5 s shows 48.
                label.text = string.Format("FPS {0:0} (min {1:0}, avg {2:0})", fps, lowestFps, frames / totalTime);
            }
        }
    }
}
