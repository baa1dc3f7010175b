/*
 * Each frame, copies the current selection choice's prompt into a context object, named
 * CurrentSelectionChoice by default, that holds a PromptDisplay and a RevealPromptDisplay. Reveal
 * choices fill only the reveal display and other choices only the plain one, so at most one holds
 * text; with no choice both are null. The context object is created in Start and removed by name
 * on destroy.
 */
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.selection;
using UnityEngine;
using phoenix.command;
using phoenix.data.context;
using phoenix.match.selection;
using phoenix.util;

namespace phoenix
{
    public class SelectionChoiceAsContext : MonoBehaviour
    {
        [SerializeField]
        string contextName = "CurrentSelectionChoice";

        Selection selection;
        DataComposition contextObj;
        PromptDisplay contextPrompt;
        RevealPromptDisplay contextRevealPrompt;

	    void Start()
        {
            this.selection = Selection.Get();
            this.contextObj = ContextObjectUtil.CreateContextObject(contextName);
            this.contextPrompt = contextObj.Add(new PromptDisplay());
            this.contextRevealPrompt = contextObj.Add(new RevealPromptDisplay());
	    }

        void OnDestroy()
        {
            ContextObjectUtil.CleanupContextObject(this.contextName, false);
        }

	    void Update()
        {
            // Both displays are cleared here so no prompt from an earlier choice stays visible.
            if (this.selection.CurrentChoice == null)
            {
                this.contextPrompt.DisplayedText = null;
                this.contextRevealPrompt.DisplayedText = null;
                return;
            }

            if (this.selection.CurrentChoice.IsReveal())
            {
                contextPrompt.DisplayedText = null;
                contextRevealPrompt.DisplayedText = this.selection.CurrentChoice.Prompt;
            }
            else
            {
                contextPrompt.DisplayedText = this.selection.CurrentChoice.Prompt;
                contextRevealPrompt.DisplayedText = null;
            }
	    }
    }
}
