// Stand-in for UnityEngine.UI.LayoutRebuilder: lays a UI subtree out now.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        /// Lays out each HorizontalLayoutGroup in the subtree: its children side by side, from the left, spacing apart.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            foreach (var group in layoutRoot.GetComponentsInChildren<HorizontalLayoutGroup>())
            {
                float x = 0;
                foreach (Transform child in group.transform)
                {
                    if (!(child is RectTransform r) || !child.gameObject.activeSelf) continue;
                    var element = child.GetComponent<LayoutElement>();
                    if (element != null && element.ignoreLayout) continue;
                    var width = element != null && element.preferredWidth >= 0 ? element.preferredWidth : r.rect.width;
                    r.localPosition = new Vector3(x + width * r.pivot.x, r.localPosition.y, r.localPosition.z);
                    x += width + group.spacing;
                }
            }
        }
    }
}
