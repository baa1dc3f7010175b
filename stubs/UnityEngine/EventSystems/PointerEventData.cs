// Stand-in for UnityEngine.EventSystems.PointerEventData: a pointer (mouse or touch) event.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) {}

        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
        /// <summary>
        /// Starts at 1 in this stub; Unity's constructor sets clickCount to 0.
        /// </summary>
        public int clickCount { get; set; } = 1;
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public List<GameObject> hovered { get; } = new List<GameObject>();
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
    }
}
