// Stand-in for UnityEngine.Transform: the hierarchy of GameObjects, with local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        internal Transform parentTransform;

        public Transform root { get { var t = this; while (t.parent != null) t = t.parent; return t; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
        /// Set when the transform moves, turns, scales or changes parent; whoever reads it clears it.
        public bool hasChanged { get; set; } = true;
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parent != null ? parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
            set { localPosition = parent != null ? parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parent != null ? parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { localRotation = parent != null ? Quaternion.Inverse(parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parent != null ? Vector3.Scale(parent.lossyScale, m_LocalScale) : m_LocalScale; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 TransformVector(Vector3 v) { return rotation * Vector3.Scale(lossyScale, v); }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            var s = lossyScale;
            var local = Quaternion.Inverse(rotation) * v;
            return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get { return new Matrix4x4(TransformVector(Vector3.right), TransformVector(Vector3.up), TransformVector(Vector3.forward), TransformPoint(Vector3.zero)); }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                return new Matrix4x4(InverseTransformVector(Vector3.right), InverseTransformVector(Vector3.up), InverseTransformVector(Vector3.forward),
                    InverseTransformPoint(Vector3.zero));
            }
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parent == newParent) return;
            bool wasActive = gameObject.activeInHierarchy;
            var worldPosition = position;
            var worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            parentTransform?.children.Add(this);
            hasChanged = true;
            // Only position and rotation are restored, and the local scale is left as it was,
            // whereas Unity also adjusts the local scale to keep the world scale.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) EngineLoop.SendActivation(gameObject, isActive);
        }

        /// <summary>
        /// A root gives 0 here, while Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parent != null ? parent.children.IndexOf(this) : 0; }

        public void SetSiblingIndex(int index)
        {
            // Does nothing for a root here, while Unity reorders the scene's root objects.
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Mathf.Clamp(index, 0, parent.children.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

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
