/*
 * Sends analytics. Static entry points let any code log scene changes through the
 * PerformanceMetrics component and other messages through the registered AnalyticsManager; each is
 * looked up on first use and cached in a static field. Messages go out as SendAnalyticsData
 * commands only while the analytics preference is on. The instance sends a start message once the
 * deep link is ready, and an end message on quit or, on mobile, on pause.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.client;
using solnerex.core.commands;
using phoenix.analytics.messages;
using UnityEngine;

namespace phoenix.analytics
{
  class AnalyticsManager : MonoBehaviour, IGameManager, IApplicationQuitHandler
  {
    //Store for easy access of analytics manager in singleton calls
    private static AnalyticsManager analyticsManager;

    //Store for easy access of performance metrics manager in singleton calls
    private static PerformanceMetrics performanceMetrics;

    /// <summary>
    /// Without an explicit origin, the current scene is used; both names pass through
    /// handleSpecialSceneName before sending.
    /// </summary>
    public static void LogSceneChangeMessage(string toScene, string fromScene=null)
    {
      if (fromScene == null)
      {
        fromScene = PhxScenesUtil.GetCurrentPhxScene().ToString();
      }

      if (performanceMetrics == null)
      {
        performanceMetrics = Finder.TryFind<PerformanceMetrics>();
      }
      performanceMetrics.SendSceneChangeAnalytics(handleSpecialSceneName(fromScene), handleSpecialSceneName(toScene));
    }

    public static void LogAnalyticsMessage(BaseAnalyticsData msg)
    {
      if (analyticsManager == null)
        analyticsManager = GameManagers.GetMgr<AnalyticsManager>();
      analyticsManager.logAnalyticsMessage(msg);
    }

    private IEnumerator Start()
    {
      AnalyticsApplicationStart startMessage = new AnalyticsApplicationStart();
      FBManager fbm = Finder.FindOrThrow<FBManager>();
      // Polls once per frame so the start message carries the deep link rather than its empty
      // default.
      while (!fbm.DeepLinkInitialized)
      {
        yield return null;
      }
      startMessage.DeepLink = fbm.DeepLink;
      logAnalyticsMessage(startMessage);
    }

    /// <summary>
    /// Quit ends the session only off mobile; on mobile, OnApplicationPause(true) sends the end
    /// message instead, so each platform has one exit path.
    /// </summary>
    void IApplicationQuitHandler.HandleApplicationQuit()
    {
      if (!Application.isMobilePlatform)
        onAppExit();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
      if(pauseStatus && Application.isMobilePlatform)
        onAppExit();
    }

    private void onAppExit()
    {
      logAnalyticsMessage(new AnalyticsApplicationEnd());
    }

    private void logAnalyticsMessage(BaseAnalyticsData msg)
    {
      if (this.Enabled)
      {
        CommandUtil.Execute(new SendAnalyticsData(msg));
      }
    }

    public bool Enabled
    {
      get
      {
        return preferences.Prefs.Instance.AnalyticsEnabled.Get().Get();
      }
    }

    /// <summary>
    /// Example: the Draft scene while DraftContext's mode is Forge reports as "Forge"; any name
    /// resolving to Playmat reports as Playmat's canonical scene name; other names pass through
    /// unchanged.
    /// </summary>
    private static string handleSpecialSceneName(string scene)
    {
      //Handling special case of Draft being both forge and solo draft
      //Only want the analytics to pick up as "Forge"
      if (PhxScenesUtil.GetPhxSceneBySceneName(scene) == PhxScenes.Draft)
      {
        phoenix.data.context.GameMode context = phoenix.command.ContextObjectUtil.GetContextObjectByComponent<phoenix.data.context.GameMode>("DraftContext");
        if (context != null && context.Mode == phoenix.enums.GameModes.Forge)
        {
          return "Forge";
        }
      }
      if (PhxScenesUtil.GetPhxSceneBySceneName(scene) == PhxScenes.Playmat)
      {
        return PhxScenesUtil.GetSceneNameForPhxScene(PhxScenes.Playmat);
      }
      return scene;
    }
  }
}
