/*
 * Logs the configured scene name each time the object is enabled, waiting one frame first; an
 * empty name logs nothing.
 */
using System.Collections;
using UnityEngine;

namespace phoenix.analytics
{
  class AnalyticOnEnable : MonoBehaviour
  {
    [SerializeField]
    string sceneName = string.Empty;

    private void OnEnable()
    {
      StartCoroutine(fireEvent());
    }

    private IEnumerator fireEvent()
    {
      yield return null;
      if (!string.IsNullOrEmpty(sceneName))
      {
        AnalyticsManager.LogSceneChangeMessage(sceneName);
      }
    }
  }
}
