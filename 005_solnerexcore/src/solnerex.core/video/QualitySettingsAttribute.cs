using System;

namespace solnerex.core.video
{
    /// Marks the enum that names the project's quality levels, in the order of the engine's quality settings.
    [AttributeUsage(AttributeTargets.Enum)]
    public class QualitySettingsAttribute : Attribute
    {
    }
}
