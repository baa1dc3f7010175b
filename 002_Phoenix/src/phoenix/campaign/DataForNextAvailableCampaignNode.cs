using solnerex.core.data.composition;
using solnerex.core.data;

namespace phoenix.campaign
{
    /// <summary>
    /// This is a JUST IN TIME solution. This is NOT ideal.
    /// This exists because of some react issues, etc. This thing ensures we always get the
    /// requested info in time for OnEnable events to pass
    /// </summary>
    public sealed class DataForNextAvailableCampaignNode : VersionedSubscriber<CampaignNodesData>
    {
        public SubscriptionProvider SubProv;

        protected override void dirtyUpdate()
        {
            modelChanged();
            // On each model change, replaces the provider's data with the next available node for
            // the selected color.
            SubProv.Data = base.model.GetNextAvailableNodeForSelectedColor();
        }
    }
}
