namespace solnerex.core
{
    /// An action the player may take with a button or key bound to it (InputDetector reads it by its id).
    public class InputAction
    {
        public readonly string ActionId;

        public InputAction(string actionId)
        {
            ActionId = actionId;
        }
    }
}
