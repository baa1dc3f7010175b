/*
 * JSON-deserialized ranked streak payload, mapping currentProgress and streakConfiguration fields
 * through JsonFx attributes.
 */
using System;
using System.Collections.Generic;

namespace phoenix.match.messages
{
    public class RankedModeStreakData
    {
        [JsonFx.Json.JsonName("currentProgress")]
		public Int32 CurrentProgress;
		[JsonFx.Json.JsonName("streakConfiguration")]
		public List<String> StreakConfiguration;
    }
}
