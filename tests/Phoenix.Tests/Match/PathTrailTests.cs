using phoenix.match.animation;
using solnerex.core.animation.paths;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// An effect's trail (PathTrail) follows the path it is laid on, as the path's play head runs, from its start time to its end time only.
    public class PathTrailTests : TestEngine
    {
        [Fact]
        public void TheTrailFollowsThePathBetweenItsStartAndEndTimes()
        {
            var effect = new GameObject("effect");
            // The effect stays inactive until the durations, times and trail object are set, so
            // its components start fully configured.
            effect.SetActive(false);
            var path = effect.AddComponent<PathAnimator>();
            path.Duration = 1f;
            path.StartTransform = new GlobalTransform(Vector3.zero, Vector3.one, Quaternion.identity);
            path.EndTransform = new GlobalTransform(new Vector3(10f, 0f, 0f), Vector3.one, Quaternion.identity);
            var head = effect.AddComponent<PlayHead>();
            var trail = effect.AddComponent<PathTrail>();
            trail.StartAt = 0.3f;
            trail.EndAt = 0.6f;
            var line = new GameObject("trail");
            // The trail object is handed in through the component's non-public Trail field.
            typeof(PathTrail).GetField("Trail", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(trail, line);
            effect.SetActive(true);
            // Before the play head reaches StartAt, the trail is hidden.
            Assert.False(line.activeSelf);

            Assert.True(EngineLoop.RunUntil(() => line.activeSelf, 2f));
            Assert.True(head.PlaybackTime >= 0.3f);
            // One more frame lets the trail take the path's position after it is shown.
            EngineLoop.Frame();
            // The path runs from x 0 to x 10 over 1 second. Between 0.3 and 0.6 seconds it stands
            // between x 3 and x 6.
            Assert.InRange(line.transform.position.x, 3f, 6f);   // where the path stands at the play head

            Assert.True(EngineLoop.RunUntil(() => !line.activeSelf, 2f));
            Assert.True(head.PlaybackTime >= 0.6f);
        }
    }
}
