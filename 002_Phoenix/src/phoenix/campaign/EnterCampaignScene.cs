/*
 * Runs as a command coroutine that returns the player to the campaign after a match, choosing the
 * destination from CampaignProvider's flags. It first creates the CampaignEntranceContext and a
 * CampaignContext recording whether the match was won. It then goes to landing (with a free totem
 * choice first if none was made), reloads the tutorial campaign scene, or loads the campaign or
 * boss scene with optional section rewards. The entrance context is cleaned up after the branch,
 * while CampaignContext is held until the campaign scene has a real screen size and no blocking
 * animation.
 */
using System;
using System.Collections;
using phoenix.animation.commands;
using phoenix.attributes;
using phoenix.command;
using phoenix.campaign.messages;
using phoenix.enums;
using phoenix.data.context;
using phoenix.game.commands;
using phoenix.rewards;
using phoenix.rewards.commands;
using phoenix.totems.commands;
using phoenix.UI.globalNav;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.logging;
using solnerex.core.products;
using UnityEngine.SceneManagement;


namespace phoenix.campaign
{
  public class EnterCampaignScene : Command
  {
    public const string CampaignContext        = "CampaignContext";
    public const string CampaignEntranceContext = "CampaignEntranceContext";
    public const string CampaignIntroContext    = "CampaignIntroContext";

    private readonly CampaignGameWon previousCampaignWonMessage;
    private readonly bool wonMatch;

    public EnterCampaignScene( CampaignGameWon previousCampaignWonMessage, bool wonMatch )
    {
      this.previousCampaignWonMessage = previousCampaignWonMessage;
      this.wonMatch = wonMatch;
    }

    protected override IEnumerator execute()
    {
      ContextObjectUtil.CreateContextObject( CampaignEntranceContext );

      DataComposition campaignEntranceComposition = ContextObjectUtil.CreateContextObject( CampaignContext );
      var campaignEntrance = campaignEntranceComposition.Add<CampaignContext>( new CampaignContext() );

      campaignEntrance.WonMatch = wonMatch;

      var campaignProvider = Finder.FindOrThrow<CampaignProvider>();

      //not in campaign at all, go to landing, with totem choice first if not made yet
      if ( campaignProvider.InCampaign == false )
      {
        // Unlike the scene transitions below, this routine is not yielded. When needed, the totem
        // selection is chained to run before the landing.
        IEnumerator routine = new GoToLanding();

        if ( hasGottenTotemChoice() == false )
        {
          routine = new SelectFreeTotem().Then( routine );
        }

        CommandUtil.Execute( routine );
      }
      //mid tutorial load
      else if ( campaignProvider.InTutorial )
      {
        yield return new PlayGenericOutroAnimation();

        yield return CommandUtil.Execute( new SceneTransition( "Campaign" ) );

        yield return new PlayContextualBlockingAnimations( CampaignIntroContext );
      }
      //mid campaign load, possibly after winning a section of the campaign
      else
      {
        yield return new PlayGenericOutroAnimation();

        // Rewards are shown before the scene transition, and only when the won node was the last
        // of its lane.
        if ( previousCampaignWonMessage != null && didWinCompleteAnyCampaignSection( previousCampaignWonMessage, campaignProvider ) )
        {
          yield return new PresentRewardsToPlayer( getCampaignDeckRewardsForWin( previousCampaignWonMessage ) ).ThenMaybe( new PlayGenericOutroAnimation() );
        }

        // The boss scene is chosen when the first available node's LaneName is "Boss".
        yield return CommandUtil.Execute( new SceneTransition( campaignProvider.IsFirstAvailableGameLikeABoss() ? "CampaignBoss" : "Campaign" ) );

        yield return new PlayContextualBlockingAnimations( CampaignIntroContext );


        // A win on Fire node 4 counts as the end of the tutorial section; quests are created only
        // after the campaign scene has loaded.
        if ( didPreviousWinCompleteTutorialSection( campaignProvider ) )
        {
          Finder.FindOrThrow<CampaignQuestDisplayHandler>().InstantiateQuests();
        }
      }

      ContextObjectUtil.CleanupContextObject( CampaignEntranceContext );

      // Keeps CampaignContext until the screen reports a non-zero size and no blocking animation
      // is running; in any other scene it is cleaned up at once.
      if( SceneManager.GetActiveScene().name == "Campaign" || SceneManager.GetActiveScene().name == "CampaignBoss" )
      {
        while ( UnityEngine.Device.Screen.width == 0 || UnityEngine.Device.Screen.height == 0 || RenderController.Instance.BlockingAnimationPlaying )
        {
          yield return null;
        }
      }

      ContextObjectUtil.CleanupContextObject( CampaignContext );
    }

    /// <summary>
    /// Treats a NodeIndex equal to the lane's node count as the last node. Example: Time with 4
    /// nodes and NodeIndex 4 gives true, while NodeIndex 3 gives false.
    /// </summary>
    private bool didWinCompleteAnyCampaignSection( CampaignGameWon winMessage, CampaignProvider campaignProvider )
    {
      Colors matchColor = EnumUtil.Parse<Colors>( winMessage.NodeName );
      var numNodesForColor = campaignProvider.GetNumNodesForColor( matchColor );

      return winMessage.NodeIndex == numNodesForColor;
    }

    private bool didPreviousWinCompleteTutorialSection( CampaignProvider campaignProvider )
    {
      if ( previousCampaignWonMessage == null)
        return false;

      return previousCampaignWonMessage.NodeName == "Fire" && previousCampaignWonMessage.NodeIndex == 4;
    }

    private bool hasGottenTotemChoice()
    {
      // A null attribute value counts as no choice made, so the totem selection runs.
      var account = AccountProvider.Find();
      var hasChosenFreeTotem = account.Account.GetAttribute<bool?>( PhoenixAttributes.PhoenixFreeTotemChoice ).Value;

      return hasChosenFreeTotem.HasValue && hasChosenFreeTotem.Value;
    }

    /// <summary>
    /// Returns null for any NodeIndex other than 4. Otherwise it maps the won node's color to a
    /// fixed chest archetype and wraps that in a reward offer; a color with no case throws
    /// ArgumentException carrying the node name.
    /// </summary>
    private IHasRewards getCampaignDeckRewardsForWin( CampaignGameWon winMsg )
    {
      if( winMsg.NodeIndex != 4 )
      {
        return null;
      }

      ArchetypeID whichChest;
      var color = EnumUtil.Parse<Colors>( winMsg.NodeName );
      switch( color )
      {
        case Colors.Fire:
          whichChest = new ArchetypeID( "9ec44200-d03e-11e5-ba61-fa163e5d105c" );
          break;
        case Colors.Time:
          whichChest = new ArchetypeID( "2024caa0-d03e-11e5-ba61-fa163e5d105c" );
          break;
        case Colors.Justice:
          whichChest = new ArchetypeID( "ebc00d50-d03e-11e5-ba61-fa163e5d105c" );
          break;
        case Colors.Primal:
          whichChest = new ArchetypeID( "a2bada20-d04a-11e5-ba61-fa163e5d105c" );
          break;
        case Colors.Shadow:
          whichChest = new ArchetypeID( "0b01e8e0-d04a-11e5-ba61-fa163e5d105c" );
          break;
        default:
          throw new ArgumentException( winMsg.NodeName );
      }

      return new FakeCampaignChestRewardOffer( whichChest );
    }

    public override string ToString()
    {
      return string.Format( "[EnterCampaignScene: previousCampaignWonMessage={0}]", previousCampaignWonMessage );
    }
  }
}
