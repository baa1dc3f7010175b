using System.Collections;
using UnityEngine;

namespace solnerex.core.commands
{
    /// Starts a routine on the scene's CommandExecutor (made, and kept across scene loads, when there is none);
    /// yielding what it returns waits until the routine ends.
    public static class CommandUtil
    {
        public static Coroutine Execute(this IEnumerator routine)
        {
            CommandExecutor executor;
            if (!Finder.TryFind(out executor))
            {
                var host = new GameObject("CommandExecutor");
                Object.DontDestroyOnLoad(host);
                executor = host.AddComponent<CommandExecutor>();
            }
            return executor.Execute(routine);
        }
    }
}
