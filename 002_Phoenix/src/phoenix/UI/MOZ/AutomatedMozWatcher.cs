/*
 * Holds the provider whose data is the current moz target and turns it into a
 * PhoenixMozWatcherSource on each read of CurrentMozSource. The source object is reused while the
 * target's data object stays the same, and its screen rect is refreshed on every read.
 */
using solnerex.core;
using solnerex.core.ui.moz;
using UnityEngine;

namespace phoenix.UI.MOZ
{
    public class AutomatedMozWatcher : MonoBehaviour
    {
        public IMozSource CurrentMozSource
        {
            // Every read re-runs SetupSource, so the screen rect is recomputed on each access.
            get { this.SetupSource(); return this.currentSource; }
        }

        /// <summary>
        /// Gets the SubmissionProvider which is considered the target for the moz we care about.
        /// </summary>
        public SubscriptionProvider CurrentMozTarget { get; set; }

        PhoenixMozWatcher.PhoenixMozWatcherSource currentSource;

        private void SetupSource()
        {
            if (CurrentMozTarget == null)
            {
                this.currentSource = null;
            }
            else if (this.currentSource != null && this.currentSource.SourceData == CurrentMozTarget.Data)
            {
                // When the data object is the same as the existing source's, the source is kept
                // and only its rect is updated; a different data object gets a new source.
                this.currentSource.SetCurrentScreenRect(getScreenRectForSourceProvider(CurrentMozTarget));
            }
            else
            {
                this.currentSource = new PhoenixMozWatcher.PhoenixMozWatcherSource(CurrentMozTarget.Data, getScreenRectForSourceProvider(CurrentMozTarget));
            }
        }

        /// <summary>
        /// The rect comes from the MonoBounds on the provider's GameObject, through RayUtil's
        /// largest visible screen rect.
        /// </summary>
        protected ScreenRect getScreenRectForSourceProvider(SubscriptionProvider sourceProvider)
        {
            var monoBounds = sourceProvider.GetComponent<MonoBounds>();
            return RayUtil.GetLargestVisibleScreenRect(monoBounds);
        }
    }
}
