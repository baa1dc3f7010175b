/*
 * Base for tooltip content that stays invisible until its layout settles. Subclasses implement
 * updateTooltip, which runs every frame and whenever TooltipData is set to a different object. The
 * CanvasGroup alpha stays at 0 until RectTransform.sizeDelta has been unchanged for
 * stabilityBuffer frames.
 */
using UnityEngine;

namespace phoenix.UI.tooltips
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasGroup))]
    public abstract class TooltipItem : MonoBehaviour
    {
        [SerializeField]
        protected CanvasGroup group;

        object tooltipData;

        public RectTransform RectTransform { get; private set; }

        Vector2? cachedSize = null;
        int lastChangeFrameCount = 0;

        public object TooltipData
        {
            get
            {
                return tooltipData;
            }
            set
            {
                // This is a reference comparison on object, so assigning the same instance again
                // does not re-run updateTooltip.
                if (tooltipData != value)
                {
                    tooltipData = value;
                    updateTooltip();
                }
            }
        }

        protected abstract void updateTooltip();

        // because the RectTransform's bounds both have to update in Time.frameCount to match properly, 
        // we need to give it a little time to stabilize
        private int stabilityBuffer = 2;

        void Awake()
        {
            RectTransform = (RectTransform)transform;
            // Replaces any serialized group with the CanvasGroup found on this object.
            group = GameObjectUtil.GetComponentOrThrow<CanvasGroup>(gameObject);
            group.alpha = 0;
        }

        void Update()
        {
            updateTooltip();
            updateAlpha();
        }

        void OnEnable()
        {
			// cachedSize is kept across disable. If the size matches the last one seen and the
			// last change is at least stabilityBuffer frames old, the next Update shows the
			// tooltip straight away.
			group.alpha = 0;
			onEnable();
        }

		protected virtual void onEnable()
		{
			
		}

        private void updateAlpha()
        {
            // Example: the size changes at frame 100, so alpha becomes 0 and the change frame is
            // 100. At frame 101 the difference is 1, which is below 2. At frame 102 the difference
            // is 2 and alpha becomes 1. Any new size change restarts the wait.
            if (cachedSize == null || cachedSize != RectTransform.sizeDelta)
            {
                group.alpha = 0;
                lastChangeFrameCount = Time.frameCount;
                cachedSize = RectTransform.sizeDelta;
            }
            else if (group.alpha != 1 && (Time.frameCount - lastChangeFrameCount) >= stabilityBuffer)
            {
                group.alpha = 1;
            }
        }
    }
}
