using UnityEngine;

namespace solnerex.core.input.compositeModule.inputDetection
{
    /// Sits on the event system and says which kinds of input the player may use now (the keyboard's hotkeys).
    public class InputDetector : MonoBehaviour
    {
        public bool HotkeysEnabled { get; set; } = true;

        /// Whether the player may play with a gamepad (as the game's options say).
        public bool GamepadInputEnabled { get; set; }

        /// Whether the button bound to the action is held.
        public bool ButtonIsDown(string actionId)
        {
            return Input.GetButton(actionId);
        }

        /// How far the axis bound to the action is pushed, from -1 to 1.
        public float GetAxisValue(string actionId)
        {
            return Input.GetAxis(actionId);
        }
    }
}
