/*
 * Enables a tooltip source on a selectable only when three things hold: the selectable's
 * interactable state matches a configured value, the intro campaigns are not yet complete, and the
 * model's archetype is absent from the player's collection. The check runs when the model changes.
 * It runs again on each update in which the collection version or the interactable flag differs
 * from the values cached at the last check.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.ui.ugui.tooltips;
using phoenix.advancedCampaign;

namespace phoenix.data.Shop
{
    [RequireComponent(typeof(MonoBounds), typeof(Selectable))]
    public class SetTooltipSourceFromCampaignAndUnowned : Subscriber<ArchetypeComponent>
    {
        [SerializeField]
        private bool interactableStatusToShowTooltip;

        [SerializeField]
        private SelectableStringTooltipSource tooltipSource;

        private Selectable selectable;
        private AdvancedCampaignProvider campaignProvider;
        private Collection collection;

        private ulong cachedVersion;
        private bool unowned;
        private bool useCampaignTooltip;
        private bool cachedInteractable = true;

        protected override void start()
        {
            selectable = GetComponent<Selectable>();
            campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
        }

        protected override void modelChanged()
        {
            collection = Collection.Find();
            unowned = collection.GetTotalCount(model.ArchetypeID) == 0;
            setTooltipSource();
        }

        protected override void update()
        {
            base.update();
            if (collection.Version != cachedVersion || selectable.interactable != cachedInteractable)
            {
                setTooltipSource();
            }
        }

        private void setTooltipSource()
        {
            unowned = collection.GetTotalCount(model.ArchetypeID) == 0;
            cachedVersion = collection.Version;
            cachedInteractable = selectable.interactable;
            // For example, with interactableStatusToShowTooltip false, a disabled button for an
            // unowned archetype shows this tooltip until IntroCampaignsComplete becomes true, and
            // owning a copy hides it on the next version change.
            useCampaignTooltip = interactableStatusToShowTooltip == selectable.interactable && !campaignProvider.IntroCampaignsComplete && unowned;
            tooltipSource.enabled = useCampaignTooltip;
        }
    }
}
