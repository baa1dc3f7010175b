/*
 * Scrolls the sibling ViewportScroll vertically when the mouse wheel turns while the pointer is
 * over this object. Start caches the input manager and scroll component, which Update then uses
 * every frame.
 */
namespace phoenix.UI
{
    using UnityEngine;
    using solnerex.core.input;
    using solnerex.core.viewport;

    [RequireComponent(typeof(ViewportScroll))]
    class ScrollWithWheel : MonoBehaviour
    {
        InputManager input;
        ViewportScroll scroll;

        public float ScrollAmount = 1;

        void Start()
        {
            input = InputManager.Find();
            scroll = GetComponent<ViewportScroll>();
        }

        void Update()
        {
            // Determine if we mousewheel(/scroll)ed.
            if (input.IsMouseOver(transform))
            {
                float wheelDelta = Input.GetAxis("Mouse ScrollWheel");

                if (wheelDelta != 0)
                {
                    // Determine the amount of scrolling to apply.
                    var totalHeight = AxisUtil.GetAxis(scroll.ContentsSize, AxisXY.Y);
                    var visibleHeight = AxisUtil.GetAxis(scroll.ViewportSize, AxisXY.Y);
                    var portion = Mathf.Clamp(visibleHeight / totalHeight, 0, 1);

                    float deltaAmount = portion * ScrollAmount;
                    // Rounds the step down to 1/n for a whole n, so n wheel steps cover the range
                    // evenly; for example, a 300 viewport over 1000 of contents gives 0.3, 1/0.3 ≈
                    // 3.33, ceiling 4, step 0.25.
                    deltaAmount = 1 / Mathf.Ceil(1/deltaAmount);

                    // Z axis of input is upside down on PC.
                    deltaAmount *= wheelDelta < 0 ? 1 : -1;

                    // The scroll position is kept between 0 and 1, so further scrolling at either
                    // end has no effect.
                    float target = Mathf.Clamp(scroll.Scroll.y + deltaAmount, 0, 1);

                    // Scroll to it.
                    scroll.Scroll = VectorUtil.withY(scroll.Scroll, target);
                }
            }
        }
    }
}
