using System;
using System.Collections;

namespace solnerex.core.commands
{
    /// A step of work run as a coroutine: the first MoveNext starts execute(), and Completed turns true when it ends.
    public abstract class Command : IEnumerator
    {
        IEnumerator routine;
        bool completed;

        public bool Completed { get { return completed; } }

        protected abstract IEnumerator execute();

        public bool MoveNext()
        {
            if (completed) return false;
            if (routine == null) routine = execute();
            if (routine.MoveNext()) return true;
            completed = true;
            return false;
        }

        public object Current { get { return routine != null ? routine.Current : null; } }

        public void Reset() { throw new NotSupportedException("A command runs once."); }
    }
}
