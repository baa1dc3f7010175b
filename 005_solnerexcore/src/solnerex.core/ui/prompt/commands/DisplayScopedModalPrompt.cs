/*
 * A command that looks up the prompter for its scope and prompt type when it runs, then yields
 * that prompter's coroutine, so the command lasts as long as the prompt does.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.ui.prompt.finders;
using solnerex.core.ui.prompt.prompts;
using UnityEngine;

namespace solnerex.core.ui.prompt.commands
{
    /// Shows a prompt with the prompter of its scope and completes once the prompt is resolved.
    public class DisplayScopedModalPrompt<TScope, TPrompt> : Command where TPrompt : IPrompt
    {
        public readonly TScope Scope;
        public readonly TPrompt Prompt;

        public DisplayScopedModalPrompt(TScope scope, TPrompt prompt)
        {
            Scope = scope;
            Prompt = prompt;
        }

        protected override IEnumerator execute()
        {
            var prompter = ScopedModalPrompterFinder<TScope>.FindPrompterForScope<TPrompt>(Scope);
            if (prompter == null)
            {
                // With no prompter the error is logged and the command ends at once, leaving the
                // prompt unresolved.
                Debug.LogErrorFormat("No prompter handles the scope {0}; {1} is not shown.", Scope, Prompt.GetType().Name);
                yield break;
            }
            yield return prompter.Prompt(Prompt);
        }
    }
}
