/*
 * Wraps a routine in a command that locks input while it runs. The command registers itself as a
 * lock with every CompositeInputModule on the current event system. It stays registered while the
 * routine runs and unregisters from the same modules afterwards.
 */
using System.Collections;
using solnerex.core.input.compositeModule;
using solnerex.core.input.compositeModule.inputLocks;
using UnityEngine.EventSystems;

namespace solnerex.core.commands
{
    /// Runs a routine with the event system's input modules locked until it ends.
    public static class BlockingInputContextExtensions
    {
        public static Command WithBlockingInputContext(this IEnumerator routine)
        {
            return new BlockingInputCommand(routine);
        }

        private class BlockingInputCommand : Command, ILockInputProcessing
        {
            private readonly IEnumerator routine;

            public BlockingInputCommand(IEnumerator routine)
            {
                this.routine = routine;
            }

            /// <summary>
            /// The command is a lock for the whole time it is registered, so it always reports
            /// locked.
            /// </summary>
            public bool IsInputLocked { get { return true; } }

            protected override IEnumerator execute()
            {
                // The module list is read once so that exactly these modules are unlocked later.
                // Without a current event system nothing is locked.
                var modules = EventSystem.current != null ? EventSystem.current.GetComponents<CompositeInputModule>() : new CompositeInputModule[0];
                foreach (var module in modules)
                {
                    module.RegisterInputProcessingLock(this);
                }
                // The finally block runs when this iterator finishes or is disposed, so the locks
                // are released then.
                try
                {
                    yield return routine;
                }
                finally
                {
                    foreach (var module in modules)
                    {
                        // Unity's null comparison skips modules destroyed while the routine ran.
                        if (module != null)
                        {
                            module.UnregisterInputProcessingLock(this);
                        }
                    }
                }
            }

            public override string ToString() { return "[WithBlockingInputContext: " + routine + "]"; }
        }
    }
}
