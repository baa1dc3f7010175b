/*
 * Data component that lets a context object carry an interruptable command for other code to
 * interrupt.
 */
using solnerex.core.commands;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.data.context
{
    public class InterruptableContext : DataComponent
    {
        public InterruptableCommand Interruptable;

        public override string ToString()
        {
            return string.Format("[InterruptableContext for {0}]", Interruptable);
        }
    }
}
