/*
 * Fans each zoom-content call out to the IMozContent components under this object, inactive ones
 * included, so the parts are activated, placed and measured as one. Its occupied screen area is
 * the smallest rectangle covering every part's area at the same root position.
 */
using System.Linq;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.ui.moz.implementations
{
    /// A zoom's content made of the contents below it (the zoomed card, its hangers...), shown and placed together.
    public class BaseMozContentAggregated : MonoBehaviour, IMozContent
    {
        IMozContent[] parts
        {
            // Looked up again on each use, so parts added later are found. Inactive components are
            // included because the parts may be off before activation. The filter drops this
            // component, which GetComponentsInChildren also returns from its own object.
            get { return GetComponentsInChildren<IMozContent>(true).Where(c => !ReferenceEquals(c, this)).ToArray(); }
        }

        public bool Active { get; private set; }

        public DataComposition TargetData { get; private set; }

        public void Activate(DataComposition targetData)
        {
            TargetData = targetData;
            Active = true;
            gameObject.SetActive(true);
            foreach (var part in parts)
            {
                part.Activate(targetData);
            }
        }

        public void Deactivate()
        {
            // Only the parts are told to deactivate; this object's own active state is left as it
            // is.
            foreach (var part in parts)
            {
                part.Deactivate();
            }
            TargetData = null;
            Active = false;
        }

        public void SetRootScreenPosition(Vector2 newRootScreenPosition)
        {
            foreach (var part in parts)
            {
                part.SetRootScreenPosition(newRootScreenPosition);
            }
        }

        public ScreenRect GetScreenAreaOccupiedAtRootPosition(Vector2 rootScreenPosition)
        {
            var areas = parts.Select(p => p.GetScreenAreaOccupiedAtRootPosition(rootScreenPosition)).ToList();
            // With no parts the area is an empty rectangle at the root position, which also keeps
            // Min and Max from throwing on an empty list.
            if (areas.Count == 0)
            {
                return new ScreenRect(rootScreenPosition.x, rootScreenPosition.y, 0f, 0f);
            }
            // Example: areas (0,0,10,10) and (5,-5,10,10) give xMin 0, yMin -5, xMax 15 and yMax
            // 10, so the union is (0,-5,15,15).
            float xMin = areas.Min(a => a.X), yMin = areas.Min(a => a.Y);
            float xMax = areas.Max(a => a.X + a.Width), yMax = areas.Max(a => a.Y + a.Height);
            return new ScreenRect(xMin, yMin, xMax - xMin, yMax - yMin);
        }
    }
}
