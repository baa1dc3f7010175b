using solnerex.core.input.transforms;

namespace solnerex.core.input.click
{
    /// Which presses count as the player's main one: the first held (the mouse's main button, the first finger).
    public static class ClickUtil
    {
        public static bool IsPrimaryPress(this Press press)
        {
            InputManager input;
            if (!Finder.TryFind(out input) || input.Presses.Count == 0)
            {
                return true;
            }
            return input.Presses[0] == press;
        }

        public static bool IsPrimaryPress(this TransformPressEvent evt)
        {
            return evt.Press.IsPrimaryPress();
        }
    }
}
