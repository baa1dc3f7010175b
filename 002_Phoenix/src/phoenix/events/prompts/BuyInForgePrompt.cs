/*
 * Buy-in prompt whose data is built for Forge mode.
 */
using phoenix.events.data;

namespace phoenix.events.prompts
{
    public class BuyInForgePrompt : BuyInPrompt
    {
        public override BuyInData.Mode Mode { get { return BuyInData.Mode.Forge; } }
    }
}
