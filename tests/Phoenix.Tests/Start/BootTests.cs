using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using phoenix;
using solnerex.core;
using solnerex.core.deck;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Start
{
    /// The game's start as the engine runs it: the boot scene (as stubs/Player builds it) with GameInit.
    public class BootTests : TestEngine
    {
        [Fact]
        public void GameInitHandsEachProviderItsSourceThenMovesToTheLogin()
        {
            // The splash and GameInit run before the login scene, hence the 30 s allowance.
            Player.BootScene.Build("videos/splash");
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == PhxScenes.Login.GetSceneNameForPhxScene(), 30f));

            var wargSession = new AsyncWargSession();
            SessionProvider.Find().Initialize(wargSession);
            EngineLoop.Frame();
            EngineLoop.Frame();
            var asked = new List<string>();
            string json;
            while (wargSession.TryTakeOutgoing(out json)) asked.Add((string)JObject.Parse(json)["type"]);
            // Sorted, so the order in which the providers send their requests does not matter.
            Assert.Equal(new[] { "GetAbilities", "GetAchievements", "GetActiveDrafts", "GetDecks", "RequestAccount", "RequestArchetypes" }, asked.OrderBy(t => t).ToArray());

            wargSession.Receive("{\"type\":\"DeckList\",\"decks\":[{\"deckID\":\"3f0e8a4c-5d21-4c6b-8a7e-000000000001\",\"name\":\"Embers\"," +
                                "\"piles\":{\"GeneralPile\":[]},\"attributes\":[]}]}");
            EngineLoop.Frame();
            var deck = Finder.FindOrThrow<Decks>().All[new DeckID("3f0e8a4c-5d21-4c6b-8a7e-000000000001")];
            // The deck arrives with validation data as well as its name.
            Assert.NotNull(deck.TryGetOne<DeckValidationData>());
            Assert.Equal("Embers", deck.GetOne<DeckNameData>().Name);
        }
    
        [Fact]
        public void WithBatchModeOnItsCommandLineTheGameDeletesItsDataAndQuits()
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Phoenix.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            // A new folder per run, so no earlier data is involved.
            var data = Path.Combine(Path.GetTempPath(), "phoenix-batch-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            // The -cache sibling must also be gone after the run.
            Directory.CreateDirectory(data + "-cache");
            // A prefs file, so the data folder is not empty.
            File.WriteAllText(Path.Combine(data, "PlayerPrefs"), "{\"SavedLocale\":\"fr\"}");

            // --frames 300 bounds how long the player runs.
            var start = new ProcessStartInfo("dotnet", "Player.dll -batchmode --frames 300")
            {
                WorkingDirectory = Path.Combine(root, "stubs/Player/bin/Debug/net10.0"),
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // Points the player at the temp folder instead of its usual data path.
            start.Environment["PHOENIX_DATA_PATH"] = data;
            using (var player = Process.Start(start))
            {
                // Output is read to the end before waiting, so a full pipe cannot stall the child
                // process.
                var output = player.StandardOutput.ReadToEnd();
                Assert.True(player.WaitForExit(60000));
                Assert.Contains("the application quit", output);
            }
            Assert.False(Directory.Exists(data));
            Assert.False(Directory.Exists(data + "-cache"));
        }
    }
}
