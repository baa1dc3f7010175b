/*
 * Decides once, in Start, whether to deactivate its own GameObject by testing each Hide flag
 * against platform, scene, match and campaign state. The checks run in sequence, and every check
 * after the desktop one first confirms the object is still active. Nothing re-runs them, so later
 * changes of match or scene leave the object as Start left it.
 */
using solnerex.core;
using solnerex.core.matchmaking;
using phoenix.advancedCampaign;
using phoenix.data;
using phoenix.platform;
using UnityEngine;
namespace phoenix.projects.phoenix.UI.globalNav
{
  [DisallowMultipleComponent]
  public class HideButton : MonoBehaviour
  {
    public bool HideInMatch;
    public bool HideInMatchOnMobile;
    public bool HideInTutorial;
    public bool HideOnMobile;
    public bool HideOnIOS;
    public bool HideOnAndroid;
    public bool HideOnDesktop;
    public bool HideOutOfMatch;
    public bool HideOutOfMultiGameMatch;
    public bool HideOnReward;
    public bool HideOnCampaignRewardPreview;

    void Start()
    {
      CurrentMatch match;
      // match is read only behind matchFoundAndValid in the checks below, through short-circuit
      // evaluation.
      bool matchFoundAndValid = Finder.TryFind(out match);

      if (HideOnMobile && PhoenixPlatformUtil.CurrentPlatformIsMobile)
      {
        gameObject.SetActive(false);
      }

      if (HideOnDesktop && !PhoenixPlatformUtil.CurrentPlatformIsMobile)
      {
        gameObject.SetActive(false);
      }

      // From here the checks skip once the object is inactive; the later ones use
      // activeInHierarchy, so they are also skipped under an inactive parent.
      if (gameObject.activeSelf && this.HideOnReward)
      {
        if (PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Rewards)
        {
          gameObject.SetActive(false);
        }
      }

      if (gameObject.activeSelf && this.HideOutOfMatch)
      {
        // Hidden when sidedecking, when no match is found, when not in a match, or when the
        // current scene is anything other than Playmat.
        if (DeckEditScene.Sidedecking || !matchFoundAndValid || !match.InMatch || PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.Playmat)
        {
          gameObject.SetActive(false);
        }
      }

      if (gameObject.activeSelf && this.HideInMatch && matchFoundAndValid && match.InMatch)
      {
        gameObject.SetActive(false);
      }

      if (gameObject.activeSelf && this.HideInMatchOnMobile && matchFoundAndValid && match.InMatch && PhoenixPlatformUtil.CurrentPlatformIsMobile)
      {
        gameObject.SetActive(false);
      }

      // Example: a match is found with MultigameMatch false, so the object is hidden; with no
      // match found it is hidden too.
      if (gameObject.activeSelf && this.HideOutOfMultiGameMatch && (!matchFoundAndValid || !match.MultigameMatch))
      {
        gameObject.SetActive(false);
      }

      AdvancedCampaignProvider campaign;
      Finder.TryFind(out campaign);
      if (gameObject.activeInHierarchy && this.HideInTutorial && campaign.InTutorial)
      {
        gameObject.SetActive(false);
      }

      if (gameObject.activeInHierarchy && this.HideOnCampaignRewardPreview)
      {
        if (PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.CardPreview)
        {
          gameObject.SetActive(false);
        }
      }

      if (gameObject.activeInHierarchy && Application.platform == RuntimePlatform.IPhonePlayer && HideOnIOS)
      {
        gameObject.SetActive(false);
      }

      if (gameObject.activeInHierarchy && Application.platform == RuntimePlatform.Android && HideOnAndroid)
      {
        gameObject.SetActive(false);
      }
    }
  }
}
