/*
 * Shows a failure message for a set time, two seconds by default, through a shared context object
 * named DisplayFailFeedback, then removes that context. Only one message is shown at a time. If
 * the context already exists, its stored timer is interrupted and its PromptDisplay is given the
 * new text, so the new message runs its full duration.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.data.composition;
using solnerex.core;
using solnerex.core.localization;
using phoenix.command;
using phoenix.data.context;

namespace phoenix.eventTriggers.commands
{
    class DisplayFailFeedback : Command
    {
        public const string ContextName = "DisplayFailFeedback";
        const float DefaultDurationSecs = 2f;

        readonly LocalizableText failText;
        readonly float durationSecs;

        public DisplayFailFeedback(FailFeedback action, float durationSecs = DefaultDurationSecs)
        {
            this.failText = action.Text;
            this.durationSecs = durationSecs;
        }

        public DisplayFailFeedback(LocalizableText failText, float durationSecs = DefaultDurationSecs)
        {
            this.failText = failText;
            this.durationSecs = durationSecs;
        }

        protected override IEnumerator execute()
        {
            const string id = ContextName;

            var compositionObj = ContextObjectUtil.GetContextObject(id);
            PromptDisplay promptDisplay;
            InterruptableContext interuptContext;
            if (compositionObj == null)
            {
                compositionObj = ContextObjectUtil.CreateContextObject(id);

                promptDisplay = compositionObj.Add(new PromptDisplay());
                interuptContext = compositionObj.Add(new InterruptableContext());
            }
            else
            {
                promptDisplay = compositionObj.GetOne<PromptDisplay>();
                interuptContext = compositionObj.GetOne<InterruptableContext>();

                // Interrupts the timer stored by the previous run before a new one takes its
                // place.
                interuptContext.Interruptable.Interrupt();
            }

            promptDisplay.DisplayedText = failText;            
            var x = new Wait(durationSecs)
                .Then(() =>
                {
                    // Removes the whole context object when the wait completes.
                    ContextObjectUtil.CleanupContextObject(ContextName, true);
                    return;
                }).WithInterrupt();

            // Stored on the context so a later run can interrupt this timer.
            interuptContext.Interruptable = x;

            // The timer runs as its own command; this command does not yield on it and ends right
            // after starting it.
            CommandUtil.Execute(x);

            yield break;
        }
    }
}
