/*
 * Input helpers: one tells whether the cursor or any press is over a transform, and one turns a
 * finished drag into a swipe direction when it was quick and long enough.
 */
using System;
using UnityEngine;
using solnerex.core.input;
using solnerex.core.video;

namespace phoenix.util
{
    public static class InputUtil
    {
        /// <summary>
        /// Minimum swipe length in inches; dragSlop converts it to pixels.
        /// </summary>
        private const float dragSlopInches = 0.3f;
        private const float dragTimeout = 0.35f;

        public static bool IsCursorOrPressOver(this InputManager input, Transform transform)
        {
            // Presses are checked only when the cursor test fails, and the first matching press
            // ends the loop.
            bool hit = input.IsMouseOver(transform);
            if (!hit)
            {
                for (int i = 0; i < input.Presses.Count; i++)
                {
                    var press = input.Presses[i];
                    if (press.Current.Hit != null && press.Current.Hit.Value.Contains(transform))
                    {
                        hit = true;
                        break;
                    }
                }
            }
            return hit;
        }

        private static float dragSlop
        {
            // At 160 DPI this gives 0.3 × 160 = 48 pixels.
            get { return dragSlopInches * ScreenResolution.DPI; }
        }

        public enum SwipeDirection
        {
            Left,
            Right,
            Up,
            Down,
            None
        }

        public static SwipeDirection GetSwipeDirection(solnerex.core.input.drag.DragEndedEvent evt)
        {
            SwipeDirection direction = SwipeDirection.None;

            var up = evt.Press.Up.Value;
            var down = evt.Press.Down;
            // Compared with the current unscaled time, so a press that began more than 0.35
            // seconds before this call yields None.
            if (down.UnscaledTime + dragTimeout > Time.unscaledTime)
            {
                // Squared lengths avoid a square root; at a 48-pixel slop the squared move must
                // exceed 2304.
                bool exceededSlop = Vector2.SqrMagnitude(down.Position - up.Position) > dragSlop * dragSlop;
                if (exceededSlop)
                {
                    var vector = up.Position - down.Position;
                    // When both axes move equally, neither flag is set and the result stays None.
                    bool isHorizontal = Math.Abs(vector.x) > Math.Abs(vector.y);
                    bool isVertical = Math.Abs(vector.y) > Math.Abs(vector.x);
                    if (isHorizontal)
                    {
                        // xDiff is down minus up, so a press starting at x 100 and ending at x 20
                        // gives 80 and returns Right; likewise, ending at a smaller y returns Up.
                        float xDiff = down.Position.x - up.Position.x;
                        if (xDiff > 0)
                        {
                            direction = SwipeDirection.Right;
                        }
                        else if (xDiff < 0)
                        {
                            direction = SwipeDirection.Left;
                        }
                    }
                    else if (isVertical)
                    {
                        float yDiff = down.Position.y - up.Position.y;
                        if (yDiff > 0)
                        {
                            direction = SwipeDirection.Up;
                        }
                        else if (yDiff < 0)
                        {
                            direction = SwipeDirection.Down;
                        }
                    }
                }
            }
            return direction;
        }
    }
}
