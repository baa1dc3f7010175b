using System;
using System.Collections;
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.util
{
    /// Frees what the last scene left: unloads the unused assets, then collects the garbage.
    public class PhoenixFreeMemoryCommand : Command
    {
        protected override IEnumerator execute()
        {
            // Assets are unloaded first, so what they release is garbage for the collection that
            // follows.
            yield return Resources.UnloadUnusedAssets();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
