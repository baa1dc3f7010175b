using System.Collections;
using solnerex.core.commands;
using UnityEngine;

namespace solnerex.core.video
{
    /// Sets the screen's resolution and waits for the next frame, when the change takes effect.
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
            Screen.SetResolution(width, height, fullscreen);
            yield return null;
            if (Screen.width != width || Screen.height != height)
            {
                Debug.LogWarningFormat("Resolution {0}x{1} not applied: the screen is {2}x{3}", width, height, Screen.width, Screen.height);
            }
        }
    }
}
