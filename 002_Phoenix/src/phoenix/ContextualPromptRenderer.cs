/*
 * Each frame, shows the prompt text of a named context object in a text area and sets an Animator
 * bool to whether any text is shown; if no context has a prompt, the text is cleared. When the
 * current selection choice is an entity-list selection, the prompt is a format string filled with
 * the number of the next pick and the maximum count. When the current offer is also an entity-list
 * selection, its dynamic tokens are then resolved against the first target chosen in that offer.
 * If one of that target's children lists the chosen ability, the child is passed in ahead of the
 * target itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.selection;
using UnityEngine;
using phoenix.attributes;
using solnerex.core.localization;
using phoenix.match;
using solnerex.core.attributes;
using phoenix.ui.text;

namespace phoenix
{
    public class ContextualPromptRenderer : MonoBehaviour
    {
        [SerializeField]
        List<string> contextNames = new List<string>();


        [SerializeField]
        FreeTypePluginTextArea textField;

        [SerializeField]
        string animatorBoolParam = "hintOn";
        [SerializeField]
        Animator animator;

        Selection selection;

        PhoenixEntities entities;
        int animatorBoolHash;

        List<AbilityID> cachedAbilities;

	    void Start()
        {
            // Both lookups use FindOrThrow, so this renderer needs a Selection and a MatchQueues
            // in the scene before Start.
            Finder.FindOrThrow(out selection);
            entities = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline().Entities;

            if (textField == null)
            {
                textField = GetComponent<FreeTypePluginTextArea>();
            }

            animatorBoolHash = Animator.StringToHash(animatorBoolParam);
            // Scratch list reused by updateText for the ability walk and cleared after each use,
            // so no list is allocated per frame.
            cachedAbilities = new List<AbilityID>();
	    }

	    void Update()
        {
            var currentPromptDisplay = getCurrentAuthoriativePromptDisplay();

            if (currentPromptDisplay != null)
            {
                updateText(currentPromptDisplay.CachedPrompt);
            }
            else
            {
                clearShownText();
            }
	    }

        private data.context.PromptDisplay getCurrentAuthoriativePromptDisplay()
        {
            // Against all odds, it's possible that contexts overlap, in which case the most recently added one wins.
            for (int i = contextNames.Count - 1; i >= 0; i--)
            {
                var name = contextNames[i];
                var comp = command.ContextObjectUtil.GetContextObjectByComponent<data.context.PromptDisplay>(name);

                // A context that exists but has a null or empty prompt is skipped, which lets an
                // earlier context in the list show through.
                if (comp != null && !string.IsNullOrEmpty(comp.CachedPrompt))
                {
                    return comp;
                }
            }

            return null;
        }

        void updateText(string currentPromptText)
        {
            var entityListChoice = selection.CurrentChoice as IEntityListSelection;

            if (entityListChoice != null)
            {
                // Example: with one earlier pick and MaxToSelect 3, a prompt "Choose {0} of {1}"
                // becomes "Choose 2 of 3".
                var str = string.Format(currentPromptText, entityListChoice.PreviousSelections.Count() + 1, entityListChoice.MaxToSelect);
                
                // Check to see if our current target is an action target which should override the selection text.
                var targetChoice = selection.CurrentOffer as IEntityListSelection;
                if (targetChoice != null)
                {
                    // Walks from the choice up through its parents, so the first entry is the
                    // ability nearest the choice; with no action selection on that path the chosen
                    // ability is null.
                    getAbilities(this.cachedAbilities, entityListChoice);
                    var currentActionChoice = cachedAbilities.Count > 0 ? cachedAbilities[0] : null;
                    cachedAbilities.Clear();                    

                    var targetEntityGuid = targetChoice.PreviousSelections.FirstOrDefault();
                    EntityComponent targetEntity;
                    // If the offer has no selection yet, or the guid is not in the selection
                    // timeline's entities, the text stays as formatted.
                    if (targetEntityGuid != null && this.entities.All.TryGetValue(targetEntityGuid, out targetEntity))
                    {
                        EntityComponent actionTargetComponent = null;
                        for (int i = 0; i < targetEntity.Children.Count; i++)
                        {
                            var abilityDefs = targetEntity.Children[i].GetAttribute<AbilityID[]>(PhoenixAttributes.AbilityDefs);
                            // Takes the first child whose AbilityDefs attribute contains the
                            // chosen ability; children without that attribute value are passed
                            // over.
                            if (abilityDefs.Value != null && Array.IndexOf(abilityDefs.Value, currentActionChoice) != -1)
                            {
                                actionTargetComponent = targetEntity.Children[i];
                                break;
                            }
                        }

                        IHasAttributes[] attribs;
                        if (actionTargetComponent != null)
                        {
                            attribs = new EntityComponent[] { actionTargetComponent, targetEntity };
                        }
                        else
                        {
                            attribs = new EntityComponent[] { targetEntity };
                        }

                        // Each dynamic token in the formatted string is replaced with a value read
                        // from the gathered attribute holders.
                        str = solnerex.core.ui.text.parsing.DynamicTextParser.ParseText(str,
                                token => PhoenixDynamicTextParser.ParseTokenToEntityValue(token, new HashSet<IAttribute>(), PhoenixAttributes.Definitions, attribs));
                    }

                }

                showText(str);
            }
            else
            {
                showText(currentPromptText);
            }
        }        

        /// <summary>
        /// Recursive walk from a node to the root, appending the SelectedAbility of every
        /// IActionSelection met, nearest first.
        /// </summary>
        static void getAbilities(List<AbilityID> abilityList, ISelectionNode node)
        {
            var abilitySelect = node as IActionSelection;
            if (abilitySelect != null)
            {
                abilityList.Add(abilitySelect.SelectedAbility);
            }

            if (node.Parent != null)
            {
                getAbilities(abilityList, node.Parent);
            }
        }

        void showText(string localizedShownText)
        {
            if (this.animator != null)
            {
                // The bool is on exactly when the text is non-empty, so an empty or null string
                // turns the hint animation off.
                animator.SetBool(animatorBoolHash, !String.IsNullOrEmpty(localizedShownText));
            }
            // Null is turned into an empty string before it reaches the text area.
            textField.Text = localizedShownText ?? String.Empty;
        }
        
        void clearShownText()
        {
            showText(String.Empty);
        }
    }
}
