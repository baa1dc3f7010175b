using System;
using System.Collections;
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Phoenix.Tests
{
    /// The engine's part in a test: a fresh, empty world, objects with their components, and frames run until a routine is done.
    public abstract class TestEngine : IDisposable
    {
        /// <summary>
        /// Every test gets a new instance, and tests never run side by side (parallelization is off
        /// for the assembly). That is why static game state can be cleared here, before each test
        /// builds its own scene.
        /// </summary>
        protected TestEngine()
        {
            // A new folder per test, such as phoenix-test- followed by 32 hex digits, so files one
            // test writes never reach the next.
            EngineLoop.Reset(Path.Combine(Path.GetTempPath(), "phoenix-test-" + Guid.NewGuid().ToString("N")));
            phoenix.command.ContextObjectUtil.RemoveAllContexts(); // the game's named contexts live as long as the game
            solnerex.core.TemporallyEnforcedCommand.Reset(); // a match's changes not yet animated live until it ends, as a test's match may not
            // the deck rules keep the basic mana they find in the archetypes once, as the game loads them once
            typeof(phoenix.data.deck.validation.DeckValidationFactory).GetField("_basicMana",
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>
        /// Subclasses stop their own servers first and call this last, so the engine is reset only
        /// after nothing else is using it.
        /// </summary>
        public virtual void Dispose()
        {
            EngineLoop.Reset();
        }

        /// The scene's session of a logged-in player (account 1001, ada@example.com), with the command executor.
        protected static solnerex.core.session.SessionProvider StartSession(solnerex.core.wargServer.AsyncWargSession session)
        {
            // The session needs SessionOptions on its own object before Initialize runs.
            var provider = Create<solnerex.core.session.SessionProvider>();
            provider.gameObject.AddComponent<SessionOptions>();
            provider.Initialize(session);
            Create<solnerex.core.commands.CommandExecutor>();
            var accounts = Create<solnerex.core.account.AccountProvider>();
            // The factory is set before Set, so the stored account is built as the game's account
            // type.
            accounts.SetFactory(new phoenix.data.PhoenixAccount());
            accounts.Set(new solnerex.core.account.SerializableAccount { AccountID = new solnerex.core.account.AccountID("1001"), Username = "ada@example.com" });
            return provider;
        }

        /// <summary>
        /// The object takes the component's type name unless a name is given, e.g.
        /// Create&lt;Camera&gt;("Main Camera").
        /// </summary>
        protected static T Create<T>(string name = null) where T : Component
        {
            return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
        }

        /// Runs the routine as a coroutine of the engine until it ends.
        protected static void Run(IEnumerator routine, float timeoutSeconds = 10f)
        {
            // Each run gets a new host object to start its coroutines on.
            var host = new GameObject("runner").AddComponent<CoroutineHost>();
            var coroutine = host.StartCoroutine(routine);
            bool done = false;
            // The watcher yields on the routine's Coroutine, so done turns true only after the
            // routine and everything it yields have finished.
            host.StartCoroutine(waitFor(coroutine, () => done = true));
            // Fails the test, rather than hanging, if the routine is still running after
            // timeoutSeconds (10 by default).
            Assert.True(EngineLoop.RunUntil(() => done, timeoutSeconds), "the routine did not end in time");
        }

        static IEnumerator waitFor(Coroutine coroutine, Action then)
        {
            yield return coroutine;
            then();
        }

        protected static Platform StartPlatform()
        {
            var platform = new Platform(Accounts.Load(Path.Combine(AppContext.BaseDirectory, "data.json")));
            // Port 0 lets the system pick a free port; Wait blocks until the platform is
            // listening.
            platform.Start("http://127.0.0.1:0").Wait();
            return platform;
        }

        /// <summary>
        /// An empty behaviour whose only job is to own coroutines.
        /// </summary>
        public class CoroutineHost : MonoBehaviour {}
    }
}
