/*
 * Buy-in prompt whose data is built for Gauntlet mode.
 */
using phoenix.events.data;

namespace phoenix.events.prompts
{
    public class BuyInGauntletPrompt : BuyInPrompt
    {
        public override BuyInData.Mode Mode { get { return BuyInData.Mode.Gauntlet; } }
    }
}
