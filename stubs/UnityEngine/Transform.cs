// Stand-in for UnityEngine.Transform: the hierarchy of GameObjects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Transform root { get { var t = this; while (t.parent != null) t = t.parent; return t; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parent == newParent) return;
            bool wasActive = gameObject.activeInHierarchy;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) EngineLoop.SendActivation(gameObject, isActive);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
