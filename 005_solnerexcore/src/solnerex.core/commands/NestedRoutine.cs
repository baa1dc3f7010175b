using System.Collections;
using System.Collections.Generic;

namespace solnerex.core.commands
{
    /// Steps a routine and the routines it yields, nested, as the engine does; each step yields what the innermost one waits for.
    internal class NestedRoutine : IEnumerator
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object current;

        public NestedRoutine(IEnumerator routine)
        {
            stack.Push(routine);
        }

        /// The routines running now, the innermost first.
        public IEnumerable<IEnumerator> Running { get { return stack; } }

        public bool MoveNext()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                var nested = top.Current as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                current = top.Current;
                return true;
            }
            current = null;
            return false;
        }

        public object Current { get { return current; } }

        public void Reset() { throw new System.NotSupportedException(); }
    }
}
