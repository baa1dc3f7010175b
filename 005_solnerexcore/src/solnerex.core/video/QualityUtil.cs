/*
 * Switches Unity's quality level and logs the chosen level; applyExpensiveChanges passes straight
 * to QualitySettings.SetQualityLevel.
 */
using UnityEngine;

namespace solnerex.core.video
{
    /// Sets the engine's quality level.
    public static class QualityUtil
    {
        public static void Apply(int level, bool applyExpensiveChanges)
        {
            QualitySettings.SetQualityLevel(level, applyExpensiveChanges);
            Debug.LogFormat("Quality level {0}", level);
        }
    }
}
