using System;
using System.Collections;

namespace solnerex.core.commands
{
    /// The chaining of commands: each runs what it names, in order, and branches on the outcome as its name says.
    public static class CommandExtensions
    {
        /// Runs the routine, interrupting it once the seconds have passed.
        public static InterruptableCommand InterruptAfter(this IEnumerator routine, float seconds)
        {
            var command = routine as InterruptableCommand ?? new InterruptableCommand(routine);
            command.interruptAfter(seconds);
            return command;
        }

        /// Runs the command; when it succeeded, then runs onSuccess with it.
        public static ConditionalCommand<T> ThenMaybe<T>(this T command, Action<T> onSuccess) where T : IEnumerator, IFailable
        {
            return new ConditionalCommand<T>(command, onSuccess);
        }
    }

    /// A command followed by what runs when it succeeded, or else by what runs when it failed.
    public class ConditionalCommand<T> : Command where T : IEnumerator, IFailable
    {
        readonly T first;
        readonly Action<T> onSuccess;
        Action<ErrorInfo> onFailure;

        public ConditionalCommand(T first, Action<T> onSuccess)
        {
            this.first = first;
            this.onSuccess = onSuccess;
        }

        public ConditionalCommand<T> OrElse(Action<ErrorInfo> onFailure)
        {
            this.onFailure = onFailure;
            return this;
        }

        protected override IEnumerator execute()
        {
            yield return first;
            var status = first.Status();
            if (status.Succeeded)
            {
                if (onSuccess != null) onSuccess(first);
            }
            else if (onFailure != null)
            {
                onFailure(status);
            }
        }
    }
}
