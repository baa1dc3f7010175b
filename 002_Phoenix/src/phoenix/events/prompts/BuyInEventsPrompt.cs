/*
 * Buy-in prompt for Event mode, which gets no EventRank.
 */
using phoenix.events.data;

namespace phoenix.events.prompts
{
    public class BuyInEventsPrompt : BuyInPrompt
    {
        public override BuyInData.Mode Mode { get { return BuyInData.Mode.Event; } }
    }
}
