/*
 * Runs the first command and reads its Status once it ends. That status then chooses onSuccess,
 * which receives the command, or onFailure, which receives the error. The chosen routine, if any,
 * runs before this command ends. OrElse must be called before execution starts to take effect.
 */
using System;
using System.Collections;

namespace solnerex.core.commands
{
    /// A command followed by what runs when it succeeded, or else by what runs when it failed.
    public class ConditionalCommand<T> : Command where T : IEnumerator, IFailable
    {
        readonly T first;
        readonly Func<T, IEnumerator> onSuccess;
        /// <summary>
        /// This field is not readonly because OrElse sets it after construction; the last call
        /// replaces any earlier one.
        /// </summary>
        Func<ErrorInfo, IEnumerator> onFailure;

        public ConditionalCommand(T first, Func<T, IEnumerator> onSuccess)
        {
            this.first = first;
            this.onSuccess = onSuccess;
        }

        public ConditionalCommand<T> OrElse(Func<ErrorInfo, IEnumerator> onFailure)
        {
            this.onFailure = onFailure;
            return this;
        }

        public ConditionalCommand<T> OrElse(IEnumerator onFailure)
        {
            return OrElse(_ => onFailure);
        }

        public ConditionalCommand<T> OrElse(Action onFailure)
        {
            // The action runs inside the selector and returns null, so nothing further is yielded.
            return OrElse(_ => { onFailure(); return null; });
        }

        public ConditionalCommand<T> OrElse(Action<ErrorInfo> onFailure)
        {
            return OrElse(error => { onFailure(error); return null; });
        }

        protected override IEnumerator execute()
        {
            yield return first;
            var status = first.Status();
            // Example: a succeeded status with no onSuccess leaves next null, and the command ends
            // right after first.
            var next = status.Succeeded
                ? (onSuccess != null ? onSuccess(first) : null)
                : (onFailure != null ? onFailure(status) : null);
            if (next != null)
            {
                yield return next;
            }
        }
    }
}
