/*
 * Dismissable prompt that carries the data composition it was created with and exposes it as
 * PromptData.
 */
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;

namespace phoenix.events.prompts
{
    public class BossFightInfo : DismissablePrompt, IPromptWithData
    {
        public BossFightInfo(DataComposition data)
        {
            PromptData = data;
        }
        public DataComposition PromptData { get; private set; }
    }
}
