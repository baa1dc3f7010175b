/*
 * Runs as a Command coroutine: it gathers the scene's IScreenResizeHandler behaviours once, awaits
 * each PreScreenResize in turn, changes the resolution and waits a frame. It then calls
 * PostScreenResize on those still alive and logs a warning when the screen size differs from the
 * one requested.
 */
using System.Collections;
using System.Linq;
using solnerex.core.commands;
using UnityEngine;

namespace solnerex.core.video
{
    /// Sets the screen's resolution, waiting on the scene's IScreenResizeHandlers before and telling them after the next frame, when the change takes effect.
    public class SetResolutionCommand : Command
    {
        private readonly int width;
        private readonly int height;
        private readonly bool fullscreen;

        public SetResolutionCommand(int width, int height, bool fullscreen)
        {
            this.width = width;
            this.height = height;
            this.fullscreen = fullscreen;
        }

        protected override IEnumerator execute()
        {
            var handlers = Object.FindObjectsOfType<MonoBehaviour>().OfType<IScreenResizeHandler>().ToArray();
            foreach (var handler in handlers)
            {
                // Handlers run one after another, so a slow one delays the rest and the resize.
                yield return handler.PreScreenResize();
            }
            Screen.SetResolution(width, height, fullscreen);
            yield return null;
            foreach (var handler in handlers)
            {
                // The cast to UnityEngine.Object uses Unity's overloaded null check, which is true
                // for behaviours destroyed during the wait.
                if ((Object)handler != null)
                {
                    handler.PostScreenResize();
                }
            }
            if (Screen.width != width || Screen.height != height)
            {
                Debug.LogWarningFormat("Resolution {0}x{1} not applied: the screen is {2}x{3}", width, height, Screen.width, Screen.height);
            }
        }
    }
}
