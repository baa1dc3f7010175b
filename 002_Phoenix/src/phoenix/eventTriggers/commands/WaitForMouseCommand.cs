using System.Collections;
using solnerex.core.commands;
using solnerex.core.input;

namespace phoenix.eventTriggers.commands
{
    /// Waits until the player presses the mouse (or touches the screen).
    public class WaitForMouseCommand : Command
    {
        protected override IEnumerator execute()
        {
            var input = InputManager.Find();
            do
            {
                // Yields first, so a press in the frame the command starts is not counted.
                yield return null;
            }
            while (!input.AnyPressStarted);
        }
    }
}
