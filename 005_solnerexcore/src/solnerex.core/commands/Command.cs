using System;
using System.Collections;
using System.Collections.Generic;

namespace solnerex.core.commands
{
    /// A step of work run as a coroutine: the first MoveNext starts execute(), and Completed turns true when it ends.
    public abstract class Command : IEnumerator
    {
        IEnumerator routine;
        bool started;
        bool completed;

        public bool Started { get { return started; } }

        public bool Completed { get { return completed; } }

        /// The command's work; a command that has none completes at once.
        protected virtual IEnumerator execute()
        {
            yield break;
        }

        public bool MoveNext()
        {
            // Once ended, further calls do nothing and return false.
            if (completed) return false;
            if (!started)
            {
                started = true;
                // Registered on the first step, not at construction, so only commands that have
                // begun are listed as running.
                CommandRegistry.add(this);
            }
            try
            {
                // execute() is called on the first step, so none of its body runs before the
                // command is stepped.
                if (routine == null) routine = execute();
                if (routine.MoveNext()) return true;
            }
            catch (Exception)
            {
                // An exception still ends and unregisters the command before it reaches whatever
                // runs it.
                end();
                throw;
            }
            end();
            return false;
        }

        public object Current { get { return routine != null ? routine.Current : null; } }

        public void Reset() { throw new NotSupportedException("A command runs once."); }

        /// So that a command can be walked with foreach, each step yielding what it waits for.
        public IEnumerator GetEnumerator() { return this; }

        /// Ends the command where it stands, as when whatever ran it was interrupted.
        internal void abandon()
        {
            // A command that never started, or has already ended, is left as it is.
            if (started && !completed) end();
        }

        void end()
        {
            completed = true;
            CommandRegistry.remove(this);
        }

        /// The commands that have started and not yet ended.
        public static class CommandRegistry
        {
            static readonly List<Command> running = new List<Command>();

            /// <summary>
            /// A copy, so callers can loop over it while commands start or end.
            /// </summary>
            public static IEnumerable<Command> GetRunningCommands() { return running.ToArray(); }

            internal static void add(Command command) { running.Add(command); }

            internal static void remove(Command command) { running.Remove(command); }
        }
    }
}
