using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace solnerex.core.ui.moz.canvasspace
{
    /// A zoom content that has the renderer manager show a copy of the zoomed data at its place on the canvas while
    /// it is active (its object is off otherwise).
    public abstract class MozCanvasContentRendererBase : RenderRequester, IMozCanvasContent
    {
        [SerializeField]
        protected Canvas contentCanvas;

        [SerializeField]
        protected Transform targetParent;

        protected DataComposition currentlyShownData;

        public virtual Canvas ContentCanvas
        {
            get { return contentCanvas; }
        }

        public DataComposition TargetData { get; private set; }

        public bool Active
        {
            get { return TargetData != null; }
        }

        public void Activate(DataComposition targetData)
        {
            TargetData = targetData;
            currentlyShownData = generateShownDataForTargetData(targetData);
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            TargetData = null;
            currentlyShownData = null;
            gameObject.SetActive(false);
        }

        public void SetRootScreenPosition(Vector2 newRootScreenPosition)
        {
            setRootScreenPosition(newRootScreenPosition);
        }

        /// The screen area of the shown card (as its mock configuration scales it) with its centre at the position.
        public ScreenRect GetScreenAreaOccupiedAtRootPosition(Vector2 rootScreenPosition)
        {
            VisibilityConfiguration mock = generateMockRenderConfigData();
            Vector3 scale = mock.Transform.scale == Vector3.zero ? transform.lossyScale : mock.Transform.scale;
            var bounds = new Bounds(Vector3.zero, scale);
            return MozUtil.GetScreenRectForCanvasBoundsAtRootScreenPosition(rootScreenPosition, bounds, new GlobalTransform(Vector3.zero, Vector3.one, Quaternion.identity), ContentCanvas);
        }

        /// Moves the content to the screen position on its canvas (a screen-space canvas: its units are pixels).
        protected virtual void setRootScreenPosition(Vector2 newRootScreenPosition)
        {
            transform.position = new Vector3(newRootScreenPosition.x, newRootScreenPosition.y, transform.position.z);
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            if (currentlyShownData == null)
            {
                return;
            }
            VisibilityConfiguration config = getConfig(cards, currentlyShownData);
            config.Show = true;
            config.Transform = new GlobalTransform(transform);
            updateRenderConfigData(config);
        }

        protected virtual void updateRenderConfigData(VisibilityConfiguration visConfig)
        {
        }

        protected abstract DataComposition generateShownDataForTargetData(DataComposition targetData);

        protected abstract VisibilityConfiguration generateMockRenderConfigData();
    }
}
