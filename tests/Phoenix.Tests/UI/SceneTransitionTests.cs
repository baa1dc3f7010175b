using System.Collections;
using System.Collections.Generic;
using phoenix.scenes;
using phoenix.UI.globalNav;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// Leaving a scene: the scene's handlers are asked first, and any of them can keep the player there.
    public class SceneTransitionTests : TestEngine
    {
        /// A scene's handler that asks the player (a frame) and then lets the change be or denies it.
        public class AskingHandler : SceneChangeHandler
        {
            public bool Deny;
            public readonly List<SceneChangeRequest> Asked = new List<SceneChangeRequest>();

            protected override IEnumerator handle(SceneChangeRequest request)
            {
                Asked.Add(request);
                // One frame passes before the answer, so the endorsement has to wait on its
                // handlers across frames.
                yield return null;
                if (Deny) request.Deny();
            }
        }

        [Fact]
        public void ASceneChangeGoesAheadUnlessAHandlerDeniesIt()
        {
            Create<SceneChangeEndorser>();
            var unsavedDeck = Create<AskingHandler>();
            var guestMode = Create<AskingHandler>();
            EngineLoop.Frame();

            var endorse = new EndorseSceneTransition();
            Run(endorse);
            Assert.True(endorse.Status().Succeeded);
            Assert.Single(guestMode.Asked);

            unsavedDeck.Deny = true;
            endorse = new EndorseSceneTransition();
            Run(endorse);
            Assert.True(endorse.Status().Failed);
            // guestMode's count stays at one: once unsavedDeck denies, guestMode is not asked.
            Assert.Single(guestMode.Asked);

            Object.Destroy(unsavedDeck.gameObject);
            // Destroy takes effect at the end of the frame, so one frame passes before the next
            // request.
            EngineLoop.Frame();
            endorse = new EndorseSceneTransition();
            Run(endorse);
            Assert.True(endorse.Status().Succeeded);
            Assert.Equal(2, guestMode.Asked.Count);
        }
    }
}
