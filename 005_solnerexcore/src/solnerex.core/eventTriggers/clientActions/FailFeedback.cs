using JsonFx.Json;
using solnerex.core.localization;

namespace solnerex.core.eventTriggers.clientActions
{
    /// Tells the player why the move just tried is not allowed (a line shown for a moment).
    public class FailFeedback : ClientAction
    {
        public FailFeedback()
        {
        }

        public FailFeedback(LocalizableText text)
        {
            Text = text;
        }

        [JsonName("text")]
        public LocalizableText Text;
    }
}
