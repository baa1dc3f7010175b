// Stand-in for UnityEngine.Input: no keyboard, touch screen or joystick attached; a mouse and axes only when the player (or a test) plays them.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Mouse0 = 323
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// The mouse, when the player (or a test) plays a device's part: none is attached unless set.
        public static bool mousePresent { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }
        public static bool anyKeyDown { get { return false; } }

        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        static bool mouseButtonHeld;
        static int mouseButtonDownFrame = -1;

        /// The player (or a test) holds or releases the mouse's main button; it reads as pressed down during the next frame.
        public static void SetMouseButton(bool held)
        {
            if (held && !mouseButtonHeld) mouseButtonDownFrame = Time.frameCount;
            mouseButtonHeld = held;
        }

        public static bool GetMouseButton(int button) { return button == 0 && mouseButtonHeld; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonHeld && mouseButtonDownFrame == Time.frameCount; }
        static readonly System.Collections.Generic.Dictionary<string, float> axes = new System.Collections.Generic.Dictionary<string, float>();

        /// The player (or a test) pushes a named axis (a stick, the scroll wheel) from -1 to 1; 0 lets it go.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static float GetAxis(string axisName) { float value; return axes.TryGetValue(axisName, out value) ? value : 0f; }
        public static string[] GetJoystickNames() { return new string[0]; }

        internal static void reset() { mousePresent = false; mousePosition = Vector3.zero; mouseButtonHeld = false; mouseButtonDownFrame = -1; axes.Clear(); }
    }
}
