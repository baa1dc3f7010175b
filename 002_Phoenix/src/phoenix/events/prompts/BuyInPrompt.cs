/*
 * Base for buy-in prompts: each subclass supplies a BuyInData mode, and the constructor builds the
 * prompt data from it.
 */
using phoenix.data.events.renderer;
using phoenix.Draft.datacomponents;
using phoenix.enums;
using phoenix.events.data;
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;
using phoenix.data;

namespace phoenix.events.prompts
{
    public abstract class BuyInPrompt : DismissablePrompt, IPromptWithData
    {
        public abstract BuyInData.Mode Mode { get; }
        private DataComposition data;

        public BuyInPrompt()
        {
            // The abstract Mode is called inside this constructor, before any subclass constructor
            // body runs; the shown subclasses return constants. Every mode except Event also gets
            // an EventRank.
            var buyInData = new BuyInData() { BuyInMode = Mode };
            data = new DataComposition(buyInData, new EnterEventsData(), new GameModeData(buyInData.GameMode));
            if (Mode != BuyInData.Mode.Event)
            {
                data.Add(new EventRank(buyInData.GameMode));
            }
        }

        public DataComposition PromptData { get { return data; } }
    }
}
