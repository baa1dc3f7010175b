using System;
using System.Collections;
using UnityEngine;

namespace solnerex.core.commands
{
    /// Runs a routine, ending with its failure (code -1 and the exception) if it throws, else with its own Status() when it is IFailable.
    public class ExceptionHandlingCommand : Command, IFailable
    {
        readonly IEnumerator routine;
        ErrorInfo status = ErrorInfo.NONE;

        public ExceptionHandlingCommand(IEnumerator routine)
        {
            this.routine = routine;
        }

        public ErrorInfo Status()
        {
            return status;
        }

        protected override IEnumerator execute()
        {
            var steps = new NestedRoutine(routine);
            while (true)
            {
                try
                {
                    if (!steps.MoveNext()) break;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    status = new ErrorInfo { Code = -1, Exception = e };
                    yield break;
                }
                yield return steps.Current;
            }
            var failable = routine as IFailable;
            if (failable != null) status = failable.Status();
        }
    }
}
