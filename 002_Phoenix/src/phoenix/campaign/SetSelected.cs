using solnerex.core.data;
using solnerex.core.data.composition;

namespace phoenix.campaign
{
    /// <summary>
    /// Given the campaign is only with 1 player, we are going to just set it permanently.
    /// If we need multiplayer, we can update this to pass in an id or some such
    /// </summary>
    public class SetSelected : Subscriber<NodeData>
    {
        protected SelectedData selectedData;

        /// <summary>
        /// SelectedData is fetched once at start, and later model changes do not refetch it.
        /// </summary>
        protected override void start()
        {
            getSelectedData();
        }

        protected virtual void getSelectedData()
        {
            selectedData = model.GetOne<SelectedData>();
        }

        public void SetSelectedComposition()
        {
            selectedData.Selected = model.Composition;
        }

        /// <summary>
        /// Clears whatever composition is selected, not only this node's.
        /// </summary>
        public void ClearSelectedComposition()
        {
            selectedData.Selected = null;
        }
    }
}
