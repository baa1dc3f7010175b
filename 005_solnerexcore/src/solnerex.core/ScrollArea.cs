using UnityEngine;
using UnityEngine.UI;

namespace solnerex.core
{
    /// A scrolling area of the UI: its scroll position (0 to 1 on each axis) is that of the engine's ScrollRect it sits on.
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollArea : MonoBehaviour
    {
        public Vector2 Scroll
        {
            get { return GetComponent<ScrollRect>().normalizedPosition; }
            set { GetComponent<ScrollRect>().normalizedPosition = value; }
        }
    }
}
