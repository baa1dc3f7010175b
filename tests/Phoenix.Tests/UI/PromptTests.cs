/*
 * Tests the generic prompter. DisplayPhoenixPrompt hands a prompt to the prompter registered for
 * its scope, which clones the view matching the prompt. The view's title and button labels are
 * filled with localized text, and the command completes when the view's behaviour answers. Prompts
 * for one scope are shown one at a time while later ones wait. A prompt whose scope has no
 * prompter ends unresolved. A spinner wraps a coroutine and is shown while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using phoenix.UI;
using phoenix.UI.prompt;
using phoenix.UI.prompt.behaviours;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.data;
using phoenix.UI.prompt.prompts;
using solnerex.core.commands;
using solnerex.core.localization;
using solnerex.core.ui.prompt.behaviours;
using solnerex.core.ui.prompt.commands;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// Modal prompts shown by the prompter of their scope, in the view looked up by their name, until answered.
    public class PromptTests : UiTest
    {
        /// <summary>
        /// The scope list under which most tests register their prompter.
        /// </summary>
        static readonly PhoenixModalScope[] session = { PhoenixModalScope.LoggedInSession };

        /// A view with a title and, for each index, a button label.
        static GameObject titledView(string tag, int buttons)
        {
            var view = View(tag);
            Child<NameLookupText>(view, "Title");
            for (int i = 0; i < buttons; i++)
            {
                var label = Child<Text>(view, "Button" + i);
                Set(label.gameObject.AddComponent<PromptButtonRenderer>(), "buttonIndex", i);
                Set(label.GetComponent<PromptButtonRenderer>(), "buttonLabel", label);
            }
            return view;
        }

        /// <summary>
        /// Returns the text of the first Text child with that name, or null if there is none; used
        /// on the shown clone rather than the template.
        /// </summary>
        static string text(GameObject view, string child)
        {
            foreach (var t in view.GetComponentsInChildren<Text>())
            {
                if (t.name == child) return t.text;
            }
            return null;
        }

        [Fact]
        public void AnOkPromptShowsItsViewUntilDismissed()
        {
            var view = titledView("OkPrompt", 0);
            view.AddComponent<DismissablePromptBehaviour>();
            var prompter = Prompter(session, view);

            var display = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt("session.disconnect.error", "login.notice.header.label"));
            display.Execute();
            // Three frames let the prompter take the prompt and instantiate its view.
            Frames(3);

            var shown = Shown(prompter);
            Assert.True(prompter.IsPrompting);
            // The second constructor argument is the title key, and it shows as localized text.
            Assert.Equal("Notice", text(shown, "Title"));
            Assert.False(display.Completed);

            shown.GetComponent<DismissablePromptBehaviour>().Event_Dismiss();
            // Dismissing completes the command, and a frame later the view is gone and the
            // prompter idle.
            Assert.True(EngineLoop.RunUntil(() => display.Completed));
            Frames(1);
            Assert.False(prompter.IsPrompting);
            Assert.Null(Shown(prompter));
        }

        [Fact]
        public void ABinaryPromptAnswersYesOrNo()
        {
            var view = titledView("BinaryPrompt", 2);
            view.AddComponent<BinaryPromptBehaviour>();
            var prompter = Prompter(session, view);
            // Button keys are given as no, then yes, and Button0 and Button1 show them in that
            // order.
            var prompt = new BinaryPrompt("demo.enableprompt.message", "prompt.generic.no", "prompt.generic.yes");

            var display = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, prompt);
            display.Execute();
            Frames(3);
            var shown = Shown(prompter);
            Assert.Equal("No", text(shown, "Button0"));
            Assert.Equal("Yes", text(shown, "Button1"));

            // Resolving with true completes the command and sets the prompt's Result to true.
            shown.GetComponent<BinaryPromptBehaviour>().Event_Resolve(true);
            Assert.True(EngineLoop.RunUntil(() => display.Completed));
            Assert.True(prompt.Result);
        }

        [Fact]
        public void AChoicePromptIsShownInTheViewItNamesAndResolvesWithTheChosenIndex()
        {
            var view = titledView("ThreeWayChoice", 3);
            view.AddComponent<GenericChoicePromptBehaviour>();
            // Two views are registered; the prompt names ThreeWayChoice, so that view is cloned
            // rather than the generic one.
            var prompter = Prompter(session, titledView("GenericChoicePrompt", 0), view);
            var buttons = new PromptButtonsData(new List<PromptButtonData> { new PromptButtonData("prompt.generic.no"), new PromptButtonData("prompt.generic.yes"), new PromptButtonData("login.selectusername.submit") });
            var prompt = new GenericChoicePrompt("ThreeWayChoice", "demo.enableprompt.message", "login.notice.header.label", buttons);

            var display = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, prompt);
            display.Execute();
            Frames(3);
            var shown = Shown(prompter);
            Assert.Equal("ThreeWayChoice(Clone)", shown.name);
            Assert.Equal("Submit", text(shown, "Button2"));

            // Resolving with index 2 gives the prompt's Result as 2, the third button.
            shown.GetComponent<GenericChoicePromptBehaviour>().Event_Resolve(2);
            Assert.True(EngineLoop.RunUntil(() => display.Completed));
            Assert.Equal(2, prompt.Result);
        }

        [Fact]
        public void ATextPromptTakesOnlyTextItsValidatorAccepts()
        {
            var view = titledView("TextPromptWithData", 1);
            var input = Child<InputField>(view, "Input");
            var submit = Child<Button>(view, "Submit");
            var behaviour = view.AddComponent<TextPromptBehaviour>();
            Set(behaviour, "input", input);
            Set(behaviour, "submitButton", submit);
            var prompter = Prompter(session, view);
            // The validator accepts names of three or more characters; the third argument is null.
            var prompt = new TextPromptWithData("login.selectusername.message", "login.selectusername.submit", null, "login.selectusername.title", name => name.Length >= 3);

            var display = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, prompt);
            display.Execute();
            Frames(3);
            var shown = Shown(prompter);
            Assert.Equal("Choose your name", text(shown, "Title"));
            var shownInput = shown.GetComponentInChildren<InputField>();
            var shownSubmit = shown.GetComponentInChildren<Button>();

            // "Al" has two characters, so submit is not interactable and submitting leaves the
            // prompt unresolved; "Alice" passes and becomes the result.
            shownInput.text = "Al";
            Assert.False(shownSubmit.interactable);
            shown.GetComponent<TextPromptBehaviour>().Event_Submit();
            Frames(2);
            Assert.False(prompt.Resolved);

            shownInput.text = "Alice";
            Assert.True(shownSubmit.interactable);
            shown.GetComponent<TextPromptBehaviour>().Event_Submit();
            Assert.True(EngineLoop.RunUntil(() => display.Completed));
            Assert.Equal("Alice", prompt.Result);
        }

        /// <summary>
        /// Records on each frame whether the prompter shows a view, so the spinner test can check
        /// it was up for all of the work.
        /// </summary>
        static IEnumerator work(int frames, List<bool> spinning, GenericPrompter prompter)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
                spinning.Add(Shown(prompter) != null);
            }
        }

        [Fact]
        public void ASpinnerShowsWhileTheWorkRunsAndGoesAfter()
        {
            var view = View("Spinner");
            view.AddComponent<SpinnerPromptBehaviour>();
            var prompter = Prompter(session, view);
            var spinning = new List<bool>();

            // WithSpinner wraps the routine; all five samples must be true, so the spinner is up
            // from the first yielded frame.
            var routine = work(5, spinning, prompter).WithSpinner(PhoenixModalScope.LoggedInSession, (LocalizedString)"login.loadingData");
            Assert.True(EngineLoop.RunUntil(() => spinning.Count == 5));
            // Once the work ends, the spinner goes and the prompter is idle.
            Frames(3);

            Assert.All(spinning, Assert.True);
            Assert.False(prompter.IsPrompting);
            Assert.Null(Shown(prompter));
        }

        [Fact]
        public void EachScopeHasItsPrompterAndPromptsWait()
        {
            var appView = View("OkPrompt");
            appView.AddComponent<DismissablePromptBehaviour>();
            // Two prompters for different scopes, each with its own OK view.
            var application = Prompter(new[] { PhoenixModalScope.Application }, appView);
            var sessionView = View("OkPrompt");
            sessionView.AddComponent<DismissablePromptBehaviour>();
            var inSession = Prompter(session, sessionView);

            var first = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt("login.connecting"));
            var second = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt("login.loadingData"));
            first.Execute();
            second.Execute();
            // Both prompts are executed, but only the first is shown; the application prompter
            // stays idle.
            Frames(3);
            Assert.False(application.IsPrompting);
            Assert.Same(first.Prompt, inSession.CurrentPrompt);

            ((OkPrompt)first.Prompt).Dismiss();
            // Dismissing the first completes it and brings up the second, whose command stays
            // open.
            Assert.True(EngineLoop.RunUntil(() => inSession.CurrentPrompt == second.Prompt));
            Assert.True(first.Completed);
            Assert.False(second.Completed);
        }

        [Fact]
        public void APromptWithNoPrompterForItsScopeEndsWithoutShowing()
        {
            Prompter(new[] { PhoenixModalScope.Application }, View("OkPrompt"));

            // Only Application has a prompter, not Playmat; the assertion below expects the
            // command to finish with the prompt never resolved.
            var display = new DisplayPhoenixPrompt(PhoenixModalScope.Playmat, new OkPrompt("login.connecting"));
            Run(display);

            Assert.False(display.Prompt.Resolved);
        }
    }
}
