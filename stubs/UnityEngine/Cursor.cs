// Stand-in for UnityEngine.Cursor: the pointer's picture; the last one set is kept (null: the system's arrow), and whether it shows.
namespace UnityEngine
{
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D Current { get; private set; }

        public static bool visible { get; set; } = true;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Current = texture;
        }
    }
}
