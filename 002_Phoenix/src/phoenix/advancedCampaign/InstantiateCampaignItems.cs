/*
 * Lays out campaign entries in pages sized to the available width. setupItemList pulls every
 * campaign from the provider and sorts it into campaignDataList. When a new campaign is flagged,
 * it also stores all campaign IDs as seen, and it turns any pending CampaignSelectContext into a
 * starting page. createInstance then builds one prefab per list index, and Update rebuilds the
 * items whenever the number that fit changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.advancedCampaign.data;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data.context;
using phoenix.preferences;
using phoenix.store;
using UnityEngine.UI;

namespace phoenix.advancedCampaign
{
  public class InstantiateCampaignItems : InstantiatePaginatedItemDisplay
  {
    #region MemberData

    private HorizontalLayoutGroup layoutGroup;

    /// <summary>
    /// Sorted campaigns; createInstance indexes into this list, so setupItemList must fill it
    /// first.
    /// </summary>
    private List<DataComposition> campaignDataList;

    #endregion

    #region Framework

    protected override void Start()
    {
      this.layoutGroup = GetComponent<HorizontalLayoutGroup>();

      base.Start();
    }

    /// <summary>
    /// Runs every frame, so a resize of the parent triggers createItems with the new page size one
    /// frame later.
    /// </summary>
    private void Update()
    {
      int countPerPage = this.getCountPerPageBasedOnFit();
      if (countPerPage != this.countPerPage)
      {
        this.countPerPage = countPerPage;
        this.createItems();
      }
    }

    #endregion

    #region InstantiateItemDisplay Overrides

    protected override int setupItemList()
    {
      AdvancedCampaignProvider advancedCampaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
      ReadOnlyVersionedMap<CampaignID, DataComposition> all = advancedCampaignProvider.All;
      // Campaigns not completed, or completed but still due their completion animation, get key 0
      // and come first; the rest get key 1, each group ordered by StandardProductSortOrder.
      this.campaignDataList = all
        .Select(kvp => kvp.Value)
        .OrderBy(completionStatusSortOrder)
        .ThenBy(campaignData => campaignData.GetOne<ProductData>().StandardProductSortOrder)
        .ToList();

      if (advancedCampaignProvider.HaveNewCampaignAvailable)
      {
        updateSeenCampaignPrefs(all.Keys.Select(x => x.ToString()).ToArray(), advancedCampaignProvider);
      }

      CampaignSelectContext campaignSelectContext = ContextObjectUtil.GetContextObjectByComponent<CampaignSelectContext>("CampaignSelectContext");
      if (campaignSelectContext != null)
      {
        DataComposition dataComposition;
        advancedCampaignProvider.All.TryGetValue(campaignSelectContext.CampaignID, out dataComposition);

        if (dataComposition != null)
        {
          int indexOfSelectedItem = this.campaignDataList.IndexOf(dataComposition);
          // Jumps to the page holding the selected campaign, e.g. index 7 with 3 per page gives
          // page 2, using whatever countPerPage holds now.
          this.CurrentPage = indexOfSelectedItem / countPerPage;
        }

        // Cleaned up whether or not the campaign was found, so the jump applies only once.
        ContextObjectUtil.CleanupContextObject("CampaignSelectContext", true);
      }

      return this.campaignDataList.Count;
    }

    protected override UnityEngine.GameObject createInstance(int productIndex)
    {
      DataComposition composition = this.campaignDataList[productIndex];

      UnityEngine.GameObject item = GameObjectUtil.Instantiate(this.itemPrefab, this.transform);
      // The second argument counts down from the list size: with 5 campaigns, index 0 passes 5 and
      // index 4 passes 1.
      item.GetComponent<SetupCampaignItemRendererData>().SetupData(composition, this.campaignDataList.Count - productIndex);
      item.SetActive(true);

      return item;
    }

    private static void updateSeenCampaignPrefs(string[] campaignIDs, AdvancedCampaignProvider advancedCampaignProvider)
    {
      string comboCampaignIDs = string.Join("|", campaignIDs);

      Prefs.Instance.SeenCampaigns.Set(comboCampaignIDs);
      advancedCampaignProvider.HaveNewCampaignAvailable = false;
    }

    private static int completionStatusSortOrder(DataComposition campaignData)
    {
      int order = 0;
      AdvancedCampaignProgressData promotionStatus = campaignData.GetOne<AdvancedCampaignProgressData>();
      AdvancedCampaignAnimateCompletionData animatedData = campaignData.GetOne<AdvancedCampaignAnimateCompletionData>();
      if (promotionStatus.Status == enums.CampaignProgressStatus.Completed && !animatedData.AnimateCompletion)
      {
        // promotion has completed
        order = 1;
      }

      return order;
    }

    #endregion

    #region Campaign Overrides

    private int getCountPerPageBasedOnFit()
    {
      float itemWidth = ((UnityEngine.RectTransform)this.itemPrefab.transform).rect.width + this.layoutGroup.spacing;
      // Spacing is added to the parent width because n items need only n-1 gaps: parent 1000, item
      // 200, spacing 20 gives (1000+20)/220, floored to 4. Max keeps at least one item per page.
      return UnityEngine.Mathf.Max(1, UnityEngine.Mathf.FloorToInt((((UnityEngine.RectTransform)this.transform.parent).rect.width + this.layoutGroup.spacing) / itemWidth));
    }

    #endregion
  }
}
