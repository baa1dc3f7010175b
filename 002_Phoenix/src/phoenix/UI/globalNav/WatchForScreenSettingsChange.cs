/*
 * Tracks the last accepted screen resolution and fullscreen flag and checks them every frame. When
 * they differ from the live values and no confirm command or SetResolutionCommand is running, it
 * runs a confirm command that records the current values as accepted. A completed screen resize
 * also starts a confirm command unless one is still pending. Start records the initial values so
 * the first frame does not count as a change.
 */
using solnerex.core.commands;
using solnerex.core.video;
using phoenix.UI.prompt.prompts;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace phoenix.UI.globalNav
{
    public class WatchForScreenSettingsChange : MonoBehaviour, IScreenResizeHandler
    {
        /// <summary>
        /// Together with lastAcceptedFullscreen, this is the baseline that Update compares against;
        /// only confirmCurrentScreenSettings changes it.
        /// </summary>
        private ScreenResolution lastAcceptedResolution;
        private bool lastAcceptedFullscreen;

        /// <summary>
        /// The most recently started confirm command. Update and PostScreenResize use it to avoid
        /// starting a second one while it is still running.
        /// </summary>
        private Command confirmOrRevertCommand;

        private void Start()
        {
            confirmCurrentScreenSettings();
        }

        private void Update()
        {
            if (ScreenResolution.Current != lastAcceptedResolution || Screen.fullScreen != lastAcceptedFullscreen)
            {
                // Also skipped while any SetResolutionCommand runs, so settings that are still in
                // transition are not recorded as accepted.
                bool screenIsChangingRightNow = Command.CommandRegistry.GetRunningCommands().Any(cmd => cmd == confirmOrRevertCommand || cmd is SetResolutionCommand);

                if (!screenIsChangingRightNow)
                {
                    this.confirmOrRevertCommand = confirmOrRevert(true).AsCommand();
                    CommandUtil.Execute(this.confirmOrRevertCommand);
                }
            }
        }

        IEnumerator IScreenResizeHandler.PreScreenResize()
        {
            yield break;
        }

        void IScreenResizeHandler.PostScreenResize()
        {
            // Starts a new command only if there has never been one or the previous one has
            // finished.
            if(confirmOrRevertCommand == null || confirmOrRevertCommand.Completed)
            {
                this.confirmOrRevertCommand = confirmOrRevert(false).AsCommand();
                CommandUtil.Execute(this.confirmOrRevertCommand);
            }
        }

        /// <summary>
        /// Currently records the live settings as accepted and ends at once, whatever the value of
        /// autoRevert.
        /// </summary>
        private IEnumerator confirmOrRevert(bool autoRevert)
        {
            confirmCurrentScreenSettings();

            yield break;
        }

        /// <summary>
        /// Walks ScreenResolution.FullScreens from last to first and returns the first one that
        /// fits within the desired size in both width and height. For example, if 1920x1080 is met
        /// before 1280x720, a desired 1600x900 skips the first and returns 1280x720. If none fits,
        /// the desired resolution itself is returned.
        /// </summary>
        private ScreenResolution getClosestSupportedResolution(ScreenResolution desiredResolution)
        {
            foreach (ScreenResolution res in ScreenResolution.FullScreens.Reverse())
            {
                if (res.Width <= desiredResolution.Width && res.Height <= desiredResolution.Height)
                {
                    return res;
                }
            }
            return desiredResolution;
        }

        private void confirmCurrentScreenSettings()
        {
            lastAcceptedResolution = ScreenResolution.Current;
            lastAcceptedFullscreen = Screen.fullScreen;
        }
    }
}
