/*
 * Tests named contexts, which are objects registered by name in ContextObjectUtil and shared by
 * the commands and components that look them up by that name. Contexts outlive a test, so the
 * constructor clears them. With sets a private contextName so a component targets a given context.
 * The tests cover creating, acknowledging through, interrupting through and ending a context, and
 * a server prompt shown through the prompt context for about two seconds.
 */
using System.Collections;
using System.Reflection;
using phoenix;
using phoenix.command;
using phoenix.data.context;
using phoenix.data.context.behaviours;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Common
{
    public class ContextTests : TestEngine
    {
        public ContextTests()
        {
            // Clears contexts left by earlier tests, since creating a name that already exists
            // throws.
            ContextObjectUtil.RemoveAllContexts();
        }

        static T With<T>(T component, string field, object value) where T : Component
        {
            // Uses typeof(T), so the field must be declared on T itself; a private field of a base
            // class would not be found.
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
            return component;
        }

        [Fact]
        public void ANamedContextIsSharedBetweenCommandsAndScreensUntilItEnds()
        {
            Run(new CreateContext("Registration"));
            ContextObjectUtil.GetContextObject("Registration").Add(new PlayerAcknowledgementState());
            var go = new GameObject("accept");
            go.AddComponent<Button>();
            var gate = With(go.AddComponent<SetInteractableByPlayerAcknowledgementContext>(), "contextName", "Registration");
            var ack = With(go.AddComponent<DoPlayerAcknowledgementForContext>(), "contextName", "Registration");

            EngineLoop.Frame();
            Assert.True(gate.Selectable.interactable);

            ack.DoPlayerAcknowledgement();
            EngineLoop.Frame();
            Assert.True(ContextObjectUtil.GetContextObjectByComponent<PlayerAcknowledgementState>("Registration").Acknowledged);
            // Once the player has acknowledged, the gate disables its button.
            Assert.False(gate.Selectable.interactable);

            Run(new EndContext("Registration"));
            Assert.False(ContextObjectUtil.HasContextObject("Registration"));
            Assert.Throws<System.Exception>(() => { ContextObjectUtil.CreateContextObject("x"); ContextObjectUtil.CreateContextObject("x"); });
        }

        [Fact]
        public void AContextInterruptsTheCommandItHolds()
        {
            var waiting = new InterruptableCommand(forever());
            ContextObjectUtil.CreateContextObject("Spinner").Add(new InterruptableContext { Interruptable = waiting });
            var host = Create<CoroutineHost>();
            host.StartCoroutine(waiting);
            EngineLoop.Frame();
            Assert.False(waiting.Completed);

            With(Create<DoInterruptByContext>(), "contextName", "Spinner").DoInterrupt();
            EngineLoop.Frame();
            Assert.True(waiting.Interrupted);
            Assert.True(waiting.Completed);
            Assert.Throws<System.Exception>(() => With(Create<DoInterruptByContext>(), "contextName", "None").DoInterrupt());
        }

        /// <summary>
        /// Never ends on its own, so only the interrupt can complete the command.
        /// </summary>
        static IEnumerator forever()
        {
            while (true) yield return null;
        }

        [Fact]
        public void AServerPromptIsShownThroughThePromptContextForTwoSeconds()
        {
            var session = new AsyncWargSession();
            Create<SessionProvider>().Initialize(session);

            session.Receive("{\"type\":\"PromptMessage\",\"message\":\"$$$Prompt_ChooseTarget$$$\",\"blocking\":false}");
            EngineLoop.RunUntil(() => ContextObjectUtil.HasContextObject(PromptMessageCommand.ContextName), 2);
            var shown = ContextObjectUtil.GetContextObjectByComponent<PromptDisplay>(PromptMessageCommand.ContextName);
            Assert.Equal("$$$Prompt_ChooseTarget$$$", shown.DisplayedText.ID);
            float start = Time.time;

            // The prompt context removes itself, and the elapsed time must be about two seconds.
            EngineLoop.RunUntil(() => !ContextObjectUtil.HasContextObject(PromptMessageCommand.ContextName), 5);
            Assert.False(ContextObjectUtil.HasContextObject(PromptMessageCommand.ContextName));
            Assert.InRange(Time.time - start, 1.9f, 2.2f);
        }
    }
}
