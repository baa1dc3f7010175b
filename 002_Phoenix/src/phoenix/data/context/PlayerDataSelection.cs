/*
 * Data component that holds the player's chosen data composition inside a context object.
 */
using solnerex.core.data.composition;

namespace phoenix.data.context
{
    public class PlayerDataSelection : DataComponent
    {
        public DataComposition SelectedData;

        public override string ToString()
        {
            return string.Format("[SingleDataPlayerSelection: SelectedData={0}]", SelectedData);
        }


    }
}
