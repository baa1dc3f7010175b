/*
 * Buy-in prompt whose data is built for Draft mode.
 */
using phoenix.Draft.datacomponents;
using phoenix.events.data;

namespace phoenix.events.prompts
{
    public class BuyInDraftPrompt : BuyInPrompt
    {
        public override BuyInData.Mode Mode { get { return BuyInData.Mode.Draft; } }
    }
}
