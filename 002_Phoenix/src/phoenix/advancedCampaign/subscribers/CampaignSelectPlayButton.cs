/*
 * Starts the bound campaign: with no campaign model it returns, otherwise it runs one command that
 * endorses a scene transition, chained with entering that campaign's ID.
 */
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.UI.globalNav;

using solnerex.core;
using solnerex.core.commands;

namespace phoenix.advancedCampaign.subscribers
{
  public class CampaignSelectPlayButton : Subscriber<CampaignData>
  {
    public void PlayCampaign()
    {
      if (model == null)
        return;
        
      CommandUtil.Execute(
          new EndorseSceneTransition()
          .ThenMaybe(
            new EnterAdvancedCampaign(model.CampaignID)
    ));
    }
  }
}
