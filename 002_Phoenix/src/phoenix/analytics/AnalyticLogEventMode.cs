/*
 * Each time the bound game-mode model changes, logs a scene change named "EventScene:" plus the
 * mode, so each mode reports as its own scene.
 */
using phoenix.data;

namespace phoenix.analytics
{
  public class AnalyticLogEventMode : Subscriber<GameModeData>
  {
    protected override void modelChanged()
    {
      base.modelChanged();
      string eventScene = string.Format("EventScene:{0}", model.Mode.ToString());
      AnalyticsManager.LogSceneChangeMessage(eventScene);
    }
  }
}
