using System.Collections.Generic;
using UnityEngine;

/// Lays its items out one under the other from its own place and tells the box they cover; before the items are made,
/// "virtual" items (a count of a template's size) stand for them so that the box can be measured.
public class LayoutItemPositioner : MonoBehaviour
{
    [SerializeField]
    private float spacing;

    private readonly List<GameObject> items = new List<GameObject>();
    private Vector3 virtualSize;
    private int virtualCount;

    public IList<GameObject> Items
    {
        get { return items.AsReadOnly(); }
    }

    public void SetItems(List<GameObject> newItems)
    {
        ClearItems();
        float top = 0f;
        foreach (var item in newItems)
        {
            item.transform.SetParent(transform, false);
            var size = localSize(item.GetComponent<MonoBounds>());
            item.transform.localPosition = new Vector3(0f, top - size.y * 0.5f, 0f);
            top -= size.y + spacing;
            items.Add(item);
        }
    }

    public void ClearItems()
    {
        foreach (var item in items)
        {
            if (item != null) Destroy(item);
        }
        items.Clear();
    }

    public void SetVirtualItems(MonoBounds template, int count)
    {
        virtualSize = localSize(template);
        virtualCount = count;
    }

    /// The box the items cover (the virtual ones while there are no items), in the positioner's own space.
    public Bounds EncapsulatingBounds
    {
        get
        {
            var sizes = new List<Vector3>();
            if (items.Count > 0)
            {
                foreach (var item in items) sizes.Add(localSize(item.GetComponent<MonoBounds>()));
            }
            else
            {
                for (int i = 0; i < virtualCount; i++) sizes.Add(virtualSize);
            }
            if (sizes.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
            float height = spacing * (sizes.Count - 1), width = 0f, depth = 0f;
            foreach (var size in sizes)
            {
                height += size.y;
                width = Mathf.Max(width, size.x);
                depth = Mathf.Max(depth, size.z);
            }
            return new Bounds(new Vector3(0f, -height * 0.5f, 0f), new Vector3(width, height, depth));
        }
    }

    private Vector3 localSize(MonoBounds bounds)
    {
        if (bounds == null) return Vector3.zero;
        var scale = transform.lossyScale;
        var size = bounds.Bounds.size;
        return new Vector3(size.x / scale.x, size.y / scale.y, size.z / scale.z);
    }
}
