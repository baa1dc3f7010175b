using System.Linq;
using UnityEngine;

namespace solnerex.core.input
{
    /// Samples of the pointer: what lies under a screen position.
    public static class InputUtil
    {
        /// The pointer at that screen position, over the enabled bounds it falls in, nearest the camera first.
        public static InputSample GetSample(Vector2 position)
        {
            var bounds = Object.FindObjectsOfType<MonoBounds>()
                .Where(b => b.isActiveAndEnabled && RayUtil.GetScreenRect(b).Contains(position))
                .OrderBy(b => b.Bounds.center.z)
                .ToList();
            var hits = bounds.Select(b => b.transform).ToList();
            return new InputSample { Position = position, UnscaledTime = Time.unscaledTime, Hit = hits.Count > 0 ?
                new InputHit { Transforms = hits, Hit = new RaycastHit { point = bounds[0].Bounds.center, collider = bounds[0].GetComponent<Collider>() } } : (InputHit?)null };
        }
    }
}
