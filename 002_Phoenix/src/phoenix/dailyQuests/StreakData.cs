/*
 * Wraps a RankedModeStreakData message as a data component for StreakRenderer. It copies the
 * progress and keeps the same configuration list instance, not a copy.
 */
using System;
using System.Collections.Generic;
using solnerex.core.data.composition;
using phoenix.match.messages;

namespace phoenix.dailyQuests
{
    public class StreakData : DataComponent
    {
        int progress;
        List<string> configuration;

        public StreakData(RankedModeStreakData data)
        {
            progress = data.CurrentProgress;
            configuration = data.StreakConfiguration;
        }

        public int Progress => progress;
        public List<string> Configuration => configuration;
    }
}
