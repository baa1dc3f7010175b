using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace solnerex.core.input
{
    /// The scene's reader of the player's presses (mouse buttons and touches).
    public class InputManager : MonoBehaviour
    {
        readonly List<Press> presses = new List<Press>();

        /// The mouse pointer when there is a mouse, with what it is over; null on a touch screen.
        public InputSample? Cursor { get; private set; }

        /// The presses of the mouse's button held now, or released this frame.
        public IList<Press> Presses { get { return presses; } }

        void Update()
        {
            presses.RemoveAll(p => p.Up != null);
            Cursor = Input.mousePresent ? InputUtil.GetSample(Input.mousePosition) : (InputSample?)null;
            if (Input.GetMouseButtonDown(0))
            {
                var down = InputUtil.GetSample(Input.mousePosition);
                presses.Add(new Press { Down = down, Current = down });
            }
            foreach (var press in presses)
            {
                press.Current = InputUtil.GetSample(Input.mousePosition);
                if (!Input.GetMouseButton(0))
                {
                    press.Up = press.Current;
                }
            }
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
