using UnityEngine;

namespace solnerex.core.battery
{
    /// The device's battery charge, from 0 (empty) to 1 (full); a device without a battery counts as full.
    public static class BatteryLevel
    {
        public static float GetPercent()
        {
            float level = SystemInfo.batteryLevel;
            return level < 0 ? 1f : Mathf.Clamp01(level);
        }
    }
}
