/*
 * Dismissable prompt that holds the data composition passed to its constructor and exposes it as
 * PromptData.
 */
using solnerex.core.data.composition;
using solnerex.core.ui.prompt;
using solnerex.core.ui.prompt.prompts;

namespace phoenix.events.prompts
{
    public class GameInfo : DismissablePrompt, IPromptWithData
    {
        public GameInfo(DataComposition data)
        {
            PromptData = data;
        }
        public DataComposition PromptData { get; private set; }
    }
}
