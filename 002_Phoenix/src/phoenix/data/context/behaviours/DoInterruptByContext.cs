/*
 * DoInterrupt interrupts the command stored in the InterruptableContext of the named context
 * object.
 */
using System;
using solnerex.core.commands;
using phoenix.command;
using phoenix.data.context;
using UnityEngine;

namespace phoenix.data.context.behaviours
{
    public class DoInterruptByContext : MonoBehaviour
    {
        [SerializeField]
        private string contextName;
        [SerializeField]
        bool failSilently;

        private void Start()
        {

        }

        public void DoInterrupt()
        {
            var interruptableContext = ContextObjectUtil.GetContextObjectByComponent<InterruptableContext>(contextName);
            // Without failSilently, a missing context throws an exception; with it, the call just
            // returns.
            if (interruptableContext == null)
            {
                if (!failSilently)
                {
                    throw new Exception("No InterruptableContext found with name: " + contextName);
                }
                return;
            }

            // The interrupt is still called after this warning. failSilently also hides the
            // warning.
            if (!failSilently && interruptableContext.Interruptable.Interrupted)
            {
                Debug.LogWarning("InterruptableContext " + interruptableContext + " has already been interrupted!");
            }

            interruptableContext.Interruptable.Interrupt();
        }
    }
}
