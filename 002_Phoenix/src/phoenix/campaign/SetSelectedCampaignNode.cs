/*
 * Points the inherited selection at the SelectedData held in the CampaignNodes object's
 * subscription data, so selection acts on campaign nodes.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.data;


namespace phoenix.campaign
{
  public class SetSelectedCampaignNode : SetSelected
  {
    protected override void getSelectedData()
    {
      var nodes = Finder.FindOrThrow<CampaignNodes>();
      var subProvider = nodes.GetComponent<SubscriptionProvider>();
      selectedData = subProvider.Data.GetOne<SelectedData>();
    }
  }
}
