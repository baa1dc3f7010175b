/*
 * Scans the MonoBehaviours that FindObjectsOfType returns and gives back the first one that
 * prompts T and accepts the scope, or null. When several match, the order of that result decides
 * which is used.
 */
using solnerex.core.ui.prompt.prompters;
using solnerex.core.ui.prompt.prompts;
using UnityEngine;

namespace solnerex.core.ui.prompt.finders
{
    /// Finds the active prompter of T prompts that handles a scope.
    public static class ScopedModalPrompterFinder<TScope>
    {
        public static IModalPrompter<T> FindPrompterForScope<T>(TScope scope) where T : IPrompt
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                var prompter = behaviour as IScopedModalPrompter<TScope, T>;
                if (prompter != null && prompter.HandlesScope(scope))
                {
                    return prompter;
                }
            }
            return null;
        }
    }
}
