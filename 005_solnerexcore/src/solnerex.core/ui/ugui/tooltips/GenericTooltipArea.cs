/*
 * Each frame, finds a hovered UGUITooltipReporter whose source is enabled. When that source
 * changes, it drops the old tooltip and reads the new source's data as a T. Once the data passes
 * isDataValid, a child is created from the subclass's Prefab and filled by setTooltipData. It is
 * then kept at the top centre of the source's RectTransformBounds every frame.
 */
using System.Linq;
using UnityEngine;

namespace solnerex.core.ui.ugui.tooltips
{
    /// Shows, under itself, a tooltip for the enabled source the pointer is over whose data is a T: the prefab the
    /// data calls for, filled with it and placed above the source; hides it when the pointer leaves.
    public abstract class GenericTooltipArea<T> : MonoBehaviour where T : class
    {
        protected T data;

        /// <summary>
        /// The live tooltip instance, or null; hide destroys it and clears this field.
        /// </summary>
        protected GameObject tooltip;

        TooltipSource shownSource;
        GameObject shownPrefab;

        protected abstract GameObject Prefab { get; }

        protected abstract bool isDataValid();

        protected abstract void setTooltipData();

        void Update()
        {
            // Runs over all active reporters every frame; when several are hovered, the first in
            // the result wins.
            var reporter = FindObjectsOfType<UGUITooltipReporter>().FirstOrDefault(r => r.Hovered && r.Source != null && r.Source.isActiveAndEnabled);
            var source = reporter != null ? reporter.Source : null;
            if (source != shownSource)
            {
                hide();
                shownSource = source;
                // Data is read once per source change and is null when the source's Data is not a
                // T.
                data = source != null ? source.Data as T : null;
            }
            // Checked every frame, so data that becomes invalid while hovered hides the tooltip,
            // and the tooltip is rebuilt once the data is valid again.
            if (source == null || !isDataValid())
            {
                hide();
                return;
            }
            if (tooltip == null)
            {
                shownPrefab = Prefab;
                if (shownPrefab == null)
                {
                    // With a null prefab no tooltip is made, and Prefab is asked again on the next
                    // frame.
                    return;
                }
                tooltip = Instantiate(shownPrefab, transform, false);
                tooltip.SetActive(true);
                // Runs once per instance, after data has been set for the current source.
                setTooltipData();
            }
            var bounds = source.GetComponent<RectTransformBounds>();
            if (bounds != null)
            {
                var box = bounds.Bounds;
                // Puts the tooltip's pivot at the midpoint of the source's top edge. Without
                // RectTransformBounds the tooltip stays where it was created.
                tooltip.transform.position = new Vector3(box.center.x, box.max.y, box.center.z);
            }
        }

        void OnDisable()
        {
            hide();
            // Clearing the source makes the first Update after re-enabling treat the hovered
            // source as new and read its data again.
            shownSource = null;
        }

        void hide()
        {
            if (tooltip != null)
            {
                Destroy(tooltip);
                tooltip = null;
            }
        }
    }
}
