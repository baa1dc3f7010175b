using System.Collections.Generic;
using System.Linq;
using solnerex.core.events;
using solnerex.core.input.click;
using solnerex.core.input.drag;
using UnityEngine;

namespace solnerex.core.input
{
    /// The scene's reader of the player's presses (mouse buttons and touches); tells the pressed transforms of clicks and drags.
    public class InputManager : MonoBehaviour
    {
        const float dragSlopPixels = 10f;
        const float consecutiveClickSeconds = 0.3f;

        readonly List<Press> presses = new List<Press>();
        readonly HashSet<Press> dragging = new HashSet<Press>();
        Transform lastClicked;
        Transform mouseWithin;
        float lastClickTime;
        int consecutiveClicks;

        /// The mouse pointer when there is a mouse, with what it is over; null on a touch screen.
        public InputSample? Cursor { get; private set; }

        /// The presses of the mouse's button held now, or released this frame.
        public IList<Press> Presses { get { return presses; } }

        void Update()
        {
            dragging.RemoveWhere(p => p.Up != null);
            presses.RemoveAll(p => p.Up != null);
            Cursor = Input.mousePresent ? InputUtil.GetSample(Input.mousePosition) : (InputSample?)null;
            tellMouseWithin();
            if (Input.GetMouseButtonDown(0))
            {
                var down = InputUtil.GetSample(Input.mousePosition);
                var press = new Press { Down = down, Current = down };
                presses.Add(press);
                transform.DispatchEvent(new PressStartedEvent(press));
                if (down.Hit.HasValue && down.Hit.Value.Transforms.Count > 0 && down.Hit.Value.Transforms[0] != null)
                {
                    down.Hit.Value.Transforms[0].DispatchEvent(new DownEvent(press));
                }
            }
            foreach (var press in presses)
            {
                press.Current = InputUtil.GetSample(Input.mousePosition);
                if (!Input.GetMouseButton(0))
                {
                    press.Up = press.Current;
                }
                tell(press);
            }
        }

        /// Sends the press's transform (the front-most it went down on) a drag once it has moved, then its end or a click.
        void tell(Press press)
        {
            if (!press.Down.Hit.HasValue || press.Down.Hit.Value.Transforms.Count == 0)
            {
                return;
            }
            var pressed = press.Down.Hit.Value.Transforms[0];
            if (pressed == null)
            {
                return;
            }
            if (!dragging.Contains(press) && (press.Current.Position - press.Down.Position).magnitude > dragSlopPixels)
            {
                dragging.Add(press);
                pressed.DispatchEvent(new DragStartedEvent(press));
            }
            if (press.Up == null)
            {
                return;
            }
            pressed.DispatchEvent(new UpEvent(press));
            if (dragging.Contains(press))
            {
                pressed.DispatchEvent(new DragEndedEvent(press));
            }
            else if (press.Up.Value.Hit.HasValue && press.Up.Value.Hit.Value.Transforms.Contains(pressed))
            {
                bool repeated = pressed == lastClicked && Time.unscaledTime - lastClickTime <= consecutiveClickSeconds;
                consecutiveClicks = repeated ? consecutiveClicks + 1 : 1;
                lastClicked = pressed;
                lastClickTime = Time.unscaledTime;
                pressed.DispatchEvent(new ClickedEvent(press, consecutiveClicks));
            }
        }

        /// Hears the presses the manager reads, wherever they are (PressStartedEvent).
        public void AddListener<T>(System.Action<T> handler) where T : BubbleEvent
        {
            transform.AddListener(handler);
        }

        public void RemoveListener<T>(System.Action<T> handler) where T : BubbleEvent
        {
            transform.RemoveListener(handler);
        }

        /// Tells the front-most transform under the mouse pointer that the pointer came over it, and the one before that it left.
        void tellMouseWithin()
        {
            Transform now = null;
            if (Cursor.HasValue && Cursor.Value.Hit.HasValue && Cursor.Value.Hit.Value.Transforms.Count > 0)
            {
                now = Cursor.Value.Hit.Value.Transforms[0];
            }
            if (now == mouseWithin)
            {
                return;
            }
            if (mouseWithin != null)
            {
                mouseWithin.DispatchEvent(new MouseExitedEvent());
            }
            mouseWithin = now;
            if (now != null)
            {
                now.DispatchEvent(new MouseEnteredEvent());
            }
        }

        /// Whether the mouse pointer is over the transform's bounds (never on a touch screen).
        public bool IsMouseOver(Transform transform)
        {
            return Cursor.HasValue && Cursor.Value.Hit.HasValue && Cursor.Value.Hit.Value.Contains(transform);
        }

        public static InputManager Find()
        {
            return Finder.FindOrThrow<InputManager>();
        }

        /// Whether a press began this frame.
        public bool AnyPressStarted
        {
            get
            {
                if (Input.GetMouseButtonDown(0))
                {
                    return true;
                }
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
