using System;
using System.IO;
using System.Reflection;
using game.src.cheats;
using phoenix.cheats;
using phoenix.match.commands;
using solnerex.core.cheats;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Common
{
    public class CheatTests : TestEngine
    {
        readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;
        readonly InputField input;
        readonly RunCheatFromInputFieldText runner;

        public CheatTests()
        {
            var panel = new GameObject("CheatPanel");
            panel.AddComponent<PhoenixCheatDefinitionSource>();
            var cheats = panel.AddComponent<Cheats>();
            input = panel.AddComponent<InputField>();
            runner = panel.AddComponent<RunCheatFromInputFieldText>();
            set(runner, "input", input);
            set(runner, "cheats", cheats);
            Console.SetOut(log);
        }

        public override void Dispose()
        {
            Console.SetOut(console);
            base.Dispose();
        }

        static void set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void ACheatTypedInTheFieldRunsItsClientCommand()
        {
            Create<DebugTimer>("GameTimer");
            input.text = "ShowTimers";
            runner.Event_RunCheatFromInput();
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Contains("Activating gameTimer:GameTimer", log.ToString());
        }

        [Fact]
        public void AnUnknownCheatRunsNothing()
        {
            input.text = "godmode 3";
            runner.Event_RunCheatFromInput();
            EngineLoop.Frame();
            Assert.Contains("Error: Unknown cheat: godmode", log.ToString());
            Assert.DoesNotContain("Activating", log.ToString());
        }
    }
}
