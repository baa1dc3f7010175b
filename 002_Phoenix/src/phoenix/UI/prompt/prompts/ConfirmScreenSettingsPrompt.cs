/*
 * Binary prompt that asks the player to keep changed screen settings. It uses four localization
 * keys and attaches a countdown of AUTO_REVERT_TIMEOUT seconds to the prompt data.
 */
using phoenix.time;

using System;

namespace phoenix.UI.prompt.prompts
{
    public class ConfirmScreenSettingsPrompt : BinaryPrompt
    {
        private const int AUTO_REVERT_TIMEOUT = 10;
        private const string PROMPT_MESSAGE_LOC_KEY = "screen.settings.changed.message";
        private const string PROMPT_ACCEPT_LOC_KEY = "screen.settings.changed.accept";
        private const string PROMPT_DISMISS_LOC_KEY = "screen.settings.changed.dismiss";
        private const string PROMPT_TITLE_LOC_KEY = "screen.settings.changed.title";

        /// <summary>
        /// The dismiss key is passed before the accept key.
        /// </summary>
        public ConfirmScreenSettingsPrompt() : base(PROMPT_MESSAGE_LOC_KEY, PROMPT_DISMISS_LOC_KEY, PROMPT_ACCEPT_LOC_KEY, PROMPT_TITLE_LOC_KEY)
        {
            // TimeSpan(days, hours, minutes, seconds), so this is a countdown of 10 seconds.
            this.PromptData.Add(new CountdownTimerData(new TimeSpan(0, 0, 0, AUTO_REVERT_TIMEOUT), true));
        }
    }
}
