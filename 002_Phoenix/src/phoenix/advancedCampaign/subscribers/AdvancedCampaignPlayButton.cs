/*
 * Drives the play button for the selected campaign node. dirtyUpdate swaps between the game and
 * cinematic labels depending on whether the node has a movie. Validate allows the button only with
 * a selection and no matchmaking under way. PlayGame records the chapter and node in
 * AdvancedCampaignContext before running either the cinematic or the game command.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.matchmaking;
using solnerex.core.ui;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.command;
using phoenix.data.context;
using UnityEngine;

namespace phoenix.advancedCampaign.subscribers
{
  public class AdvancedCampaignPlayButton : VersionedSubscriber<SelectedData>, ISelectableValidator
  {
    #region MemberData

    [SerializeField]
    [Tooltip("The game object for the button label for games.")]
    private GameObject playGameLabel;

    [SerializeField]
    [Tooltip("The game object for the button label for cinematics.")]
    private GameObject playCinematicLabel;

    private MatchmakingProvider matchmakingProvider;

    #endregion

    #region Framework

    protected override void start()
    {
      base.start();
      this.matchmakingProvider = Finder.FindOrThrow<MatchmakingProvider>();
    }

    protected override void dirtyUpdate()
    {
      // Don't attempt to update if nothing is selected, because that would throw an null ref.
      if (this.Model.Selected != null)
      {
        bool hasCinematic = !string.IsNullOrEmpty(this.Model.Selected.GetOne<CampaignNodePlayData>().MovieToPlay);
        // Exactly one label is active: a non-empty MovieToPlay shows the cinematic label.
        this.playGameLabel.SetActive(!hasCinematic);
        this.playCinematicLabel.SetActive(hasCinematic);
      }
    }

    #endregion

    #region Interface

    public void PlayGame()
    {
      // Precondition: a node must be selected, as Validate requires; this check covers only a
      // missing model.
      if (this.model == null)
      {
        Debug.LogError("Failed to play game because there is no selected node.");
        return;
      }

      AdvancedCampaignContext advancedCampaignContext = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");
      // Chapter and node are stored before either command runs, so they are recorded for both
      // cinematics and games.
      advancedCampaignContext.LastPlayedChapter = this.Model.Composition.GetOne<SelectedData<int>>().Selected;
      advancedCampaignContext.LastPlayedNode = this.Model.Composition.GetOne<SelectedData>().Selected;

      // Check here for a cinematic to play.
      if (!string.IsNullOrEmpty(this.Model.Selected.GetOne<CampaignNodePlayData>().MovieToPlay))
      {
        var playCampaignCinematic = new PlayAdvancedCampaignCinematic(advancedCampaignContext.CampaignID, this.Model.Selected);
        CommandUtil.Execute(playCampaignCinematic);
      }
      else
      {
        // play the campaign game
        CommandUtil.Execute(new PlayAdvancedCampaignGame(this.Model.Selected));
      }
    }

#endregion

    public bool Validate()
    {
      // This button is only valid when a node is selected and no matchmaking is in progress.
      return this.Model.Selected != null && this.matchmakingProvider.Current == null;
    }
  }
}
