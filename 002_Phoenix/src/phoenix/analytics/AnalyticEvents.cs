/*
 * Component wrapper that logs a scene change by name through AnalyticsManager.
 */
using UnityEngine;

namespace phoenix.analytics
{
  public class AnalyticEvents : MonoBehaviour
  {
    public void LogScene(string sceneName)
    {
      AnalyticsManager.LogSceneChangeMessage(sceneName);
    }
  }
}
