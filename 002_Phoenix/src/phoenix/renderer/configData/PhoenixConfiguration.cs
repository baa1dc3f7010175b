using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace phoenix.renderer.configData
{
    /// The game's configuration of a shown card: its display mode, parent and collider, and, once AttachComponents has run
    /// in its composition, its zoom, selection, gray and motion data. A mock one is only measured, never drawn.
    public class PhoenixConfiguration : VisibilityConfiguration
    {
        public DisplayMode Mode = DisplayMode.Detailed;

        public Transform Parent;

        public bool ColliderDisabled;

        public PhoenixConfiguration()
        {
        }

        /// <summary>
        /// Only show is stored.
        /// </summary>
        public PhoenixConfiguration(bool show, bool mock)
        {
            Show = show;
        }

        /// <summary>
        /// These getters read the composition, so they depend on AttachComponents having added the
        /// data.
        /// </summary>
        public MOZConfig MOZConfig { get { return GetOne<MOZConfig>(); } }

        public global::phoenix.SelectableData SelectableData { get { return GetOne<global::phoenix.SelectableData>(); } }

        public GrayConfig GrayConfig { get { return GetOne<GrayConfig>(); } }

        public MotionData MotionData { get { return GetOne<MotionData>(); } }

        /// Adds the zoom, selection, gray and motion data to the composition holding this configuration.
        public void AttachComponents()
        {
            // A configuration not yet held by a composition gets nothing, so call this again once
            // it is.
            if (Composition == null) return;
            // Each Has check keeps a repeat call from adding duplicates and keeps any component
            // already present, with its values.
            if (!Composition.Has<MOZConfig>()) Composition.Add(new MOZConfig());
            if (!Composition.Has<global::phoenix.SelectableData>()) Composition.Add(new global::phoenix.SelectableData());
            if (!Composition.Has<GrayConfig>()) Composition.Add(new GrayConfig());
            if (!Composition.Has<MotionData>()) Composition.Add(new MotionData());
        }
    }
}
