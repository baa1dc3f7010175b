/*
 * Command that runs a FreeMemoryCommand and waits for it to finish. It exposes a success flag,
 * error text and progress, and passes interruptions on to its subtask when one is set.
 */
using System.Collections;
using UnityEngine;
using solnerex.core.bundles;
using solnerex.core.bundlemanager.commands;
using solnerex.core.commands;
using solnerex.core.data;

namespace phoenix.bundles
{
    public class PreloadPhoenixBundles : Command, IHasProgress, IReceivesInterrupt
    {
        public bool Success {get; private set;}
        public string Error {get; private set;}

        InterruptableCommand subtask = null;
        float percent = 0f;

        public PreloadPhoenixBundles() {
        }

        protected override IEnumerator execute()
        {
            FreeMemoryCommand command = new FreeMemoryCommand();
            yield return command;
            yield break;
        }

        void displayError(AssetBundleManager bundleManager, string error)
        {
            GameObject.Destroy(bundleManager);
            this.Success = false;
            this.Error = error;
        }

        public float GetPercent()
        {
            return this.percent;
        }

        void IReceivesInterrupt.Interrupted()
        {
            // When there is no subtask the interrupt is ignored and Success keeps its current
            // value.
            if (subtask != null)
            {
                subtask.Interrupt();
                this.Success = false;
            }
        }
    }
}
