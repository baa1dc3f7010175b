using UnityEngine;

namespace solnerex.core.layout.itemlist
{
    /// A list item's object in the scene (a behaviour gives its own).
    public interface IGameObject
    {
        GameObject gameObject { get; }

        Transform transform { get; }
    }
}
