/*
 * Drives an animator integer with the index of the node renderer for the selected round. It
 * watches both the round list and an optional selection component on the same data.
 */
using solnerex.core.data;
using UnityEngine;

namespace phoenix.data.events.renderer
{
    [RequireComponent(typeof(Animator))]
    internal sealed class AnimateSelectedIndex : VersionedSubscriber<RoundListData>
    {
        [SerializeField]
        private string ParameterName = "SelectedIndex";
        [SerializeField]
        private RoundNodes roundNodes;
        private SelectedData selectedData;

        protected override ulong version
        {
            get
            {
                // Adding the selection's version means a selection change alters this version even
                // when the list's own version is unchanged. Without a selection, 0 is added.
                return base.version + (selectedData == null ? 0UL : selectedData.Version);
            }
        }

        protected override void dataChanged()
        {
            base.dataChanged();
            // The selection is fetched again whenever the data changes, because it comes from the
            // current data and may be absent.
            this.data.GetOne(out selectedData);
        }

        protected override void dirtyUpdate()
        {
            RoundData selected;
            // If there is no selection, or no round is selected, the animator keeps its previous
            // value.
            if (selectedData != null && ((SelectedData<solnerex.core.data.composition.DataComposition>)selectedData).Selected.TryGetOne(out selected))
            {
                int RoundNodeRendererIndex = roundNodes.GetNodeRendererIndexByRoundData(selected);
                this.GetComponent<Animator>().SetInteger(ParameterName, RoundNodeRendererIndex);
            }
        }
    }
}
