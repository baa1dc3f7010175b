// Stand-in for UnityEngine.Component: a part attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        internal virtual void attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        /// <summary>
        /// With no owner, the name is kept on the component itself; in Unity every component
        /// belongs to a GameObject, and its name is that object's name.
        /// </summary>
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }

        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(System.Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public void GetComponents<T>(System.Collections.Generic.List<T> results) { results.Clear(); results.AddRange(owner.GetComponents<T>()); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return owner.GetComponentsInParent<T>(includeInactive); }

        internal override void destroyNow()
        {
            if (destroyed) return;
            if (this is Behaviour b) EngineLoop.ComponentDestroyed(b);
            destroyed = true;
            owner.components.Remove(this);
        }
    }
}
