/*
 * Each frame, copies the current selection choice's prompt into the PromptData and
 * RevealPromptData exposed through the SubscriptionProvider. A reveal choice fills only
 * RevealPromptData, using the current offer's prompt. If that prompt's display text is empty, the
 * name of the first entity selected earlier under the choice's root is used instead. Other choices
 * fill only PromptData, and with no choice both are cleared.
 */
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match.selection;
using System.Linq;
using UnityEngine;
using phoenix.match.selection;
using phoenix.util;

namespace phoenix
{
    /// <summary>
    /// Provides DataComposition that contains PromptData and RevealPromptData.
    /// </summary>
    [RequireComponent(typeof(SubscriptionProvider))]
    public class SelectionChoiceAsPromptData : MonoBehaviour
    {
        Selection selection;
        PromptData promptData;
        RevealPromptData revealPromptData;

	    void Start()
        {
            this.selection = Selection.Get();
            this.promptData = new PromptData(null);
            this.revealPromptData = new RevealPromptData(null);

            var data = new DataComposition(this.promptData, this.revealPromptData);
            // Both data objects are created once and shared through the provider; later frames
            // only set their PromptText, which marks them dirty only when the reference changes.
            GetComponent<SubscriptionProvider>().Data = data;
	    }

	    void Update()
        {
            if (this.selection.CurrentChoice == null)
            {
                this.promptData.PromptText = null;
                this.revealPromptData.PromptText = null;
                return;
            }

            if (this.selection.CurrentChoice.IsReveal())
            {
                // Reveal prompts come from the current offer, while the non-reveal branch reads
                // the current choice.
                var promptText = this.selection.CurrentOffer.Prompt;

                // HACK: The reveal prompt just gets set to the name of whatever entity was selected, if the prompt is blank.
                if (string.IsNullOrEmpty(promptText.DisplayText))
                {
                    var selectionRoot = this.selection.CurrentChoice.Root;

                    if (selectionRoot != null)
                    {
                        var priorSelections = selectionRoot.GetAllPriorSelections();
                        var e = priorSelections.FirstOrDefault();                        

                        if (e != null)
                        {
                            var entities = Finder.FindOrThrow<AnimationMatchData>().Entities;
                            EntityComponent entity;
                            // If the earlier selection is not a known entity in
                            // AnimationMatchData, the blank prompt is kept.
                            if (entities.All.TryGetValue(e, out entity))
                            {
                                promptText = entity.GetOne<solnerex.core.data.NameData>().Value;
                            }
                        }
                    }
                }
                
                promptData.PromptText = null;
                revealPromptData.PromptText = promptText;
            }
            else
            {
                promptData.PromptText = this.selection.CurrentChoice.Prompt;
                revealPromptData.PromptText = null;
            }
	    }
    }
}
