/*
 * Dismissable text-entry prompt that also exposes its message, buttons and optional title as a
 * DataComposition, so it can be rendered by data-driven views.
 */
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;
using solnerex.core.util;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.basic;
using phoenix.UI.prompt.data;
using phoenix.UI.prompt.prompts;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace phoenix.UI.prompt.prompts
{
    public class DismissableTextPromptWithData : DismissableTextPrompt, IPromptWithData
    {
        public DismissableTextPromptWithData(solnerex.core.localization.LocalizedString message, solnerex.core.localization.LocalizedString cancelLabel, solnerex.core.localization.LocalizedString submitLabel, solnerex.core.localization.LocalizedString placeholderInput = null, solnerex.core.localization.LocalizedString title = null, Func<string, bool> textValidateFunc = null)
			: base(message, cancelLabel, submitLabel, placeholderInput, title, textValidateFunc)
        {
        }

        public DataComposition PromptData
        {
            // Builds a new composition on every read from the current DisplayText values. Anything
            // added to the returned object is therefore lost on the next read, while language
            // changes show up.
            get
            {
                DataComposition data = new DataComposition(new DataComponent[] { });

                data.Add(new BasicDescription(this.Message.DisplayText));
                // Button order is submit first, then cancel.
                data.Add(new PromptButtonsData(
                    new System.Collections.Generic.List<PromptButtonData>(
						new PromptButtonData[] { new PromptButtonData(this.SubmitLabel), new PromptButtonData(this.CancelLabel)})));

                // The name component is only present when a title was supplied. Consumers must
                // handle a composition that has a description and buttons but no name.
                if (this.Title != null)
                {
                    data.Add(new BasicName(this.Title.DisplayText));
                }

                return data;
            }
        }
    }

}
