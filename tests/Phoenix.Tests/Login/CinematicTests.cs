/*
 * Plays "Prologue" through PlayCinematic and checks that it switches to the Cinematic scene and
 * completes. A sceneLoaded handler creates the CinematicProvider once the scene named Cinematic
 * loads. The handler is removed in finally so it does not fire in later tests.
 */
using phoenix.cinematics;
using phoenix.cinematics.commands;
using solnerex.core.commands;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// A cinematic is played in its own scene, from the Resources folder, and the command waits until it has played.
    public class CinematicTests : TestEngine
    {
        [Fact]
        public void ACinematicPlaysInTheCinematicSceneUntilItEnds()
        {
            // DontDestroyOnLoad keeps the TransitionMutex alive across the scene load, which
            // destroys the old scene's objects.
            Object.DontDestroyOnLoad(Create<TransitionMutex>().gameObject);
            CinematicProvider provider = null;
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> cinematicScene = (scene, mode) =>
            {
                if (scene.name == "Cinematic") provider = Create<CinematicProvider>();
            };
            SceneManager.sceneLoaded += cinematicScene;
            try
            {
                var play = new PlayCinematic("Prologue");
                CommandUtil.Execute(play);

                Assert.True(EngineLoop.RunUntil(() => play.Completed));
                Assert.Equal("Cinematic", SceneManager.GetActiveScene().name);
                Assert.Equal(1, provider.transform.childCount);
                Assert.StartsWith("Prologue", provider.transform.GetChild(0).name);
                // Once completed, the cinematic is no longer playing, yet its instance is still a
                // child of the provider.
                Assert.False(provider.IsPlayingCinematic);

                provider.StopCinematic();
                // Unity destroys objects at the end of the frame, so a frame must pass before the
                // child count drops.
                EngineLoop.Frame();
                Assert.Equal(0, provider.transform.childCount);
            }
            finally
            {
                SceneManager.sceneLoaded -= cinematicScene;
            }
        }
    }
}
