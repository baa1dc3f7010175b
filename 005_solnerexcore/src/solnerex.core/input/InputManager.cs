using UnityEngine;

namespace solnerex.core.input
{
    /// The scene's reader of the player's presses (mouse buttons and touches).
    public class InputManager : MonoBehaviour
    {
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
