using System;
using System.Collections;

namespace solnerex.core.commands
{
    /// Runs a routine; once it has run, its status is what the validation finds of it.
    public class ValidatedCommand<T> : Command, IFailable where T : IEnumerator
    {
        readonly T routine;
        readonly Func<T, ErrorInfo> validation;
        ErrorInfo status = ErrorInfo.UNDEFINED;

        public ValidatedCommand(T routine, Func<T, ErrorInfo> validation)
        {
            this.routine = routine;
            this.validation = validation;
        }

        protected override IEnumerator execute()
        {
            yield return routine;
            status = validation(routine);
        }

        public ErrorInfo Status() { return status; }
    }
}
