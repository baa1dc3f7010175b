// Stand-in for UnityEngine.GameObject: components, a transform hierarchy and the active flag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        /// A prefab loaded from Resources: kept inactive out of the scene, its copies are made active, as the engine's are.
        internal bool asset;
        bool active = true;

        public GameObject() : this("New Game Object") {}

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = new Transform();
            transform.attach(this);
            this.components.Add(transform);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        /// <summary>
        /// Only the bare name is compared, while the engine also accepts a path such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) { return all.FirstOrDefault(go => go.activeInHierarchy && go.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike the engine, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(go => go.activeInHierarchy && go.tag == tag).ToArray(); }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = activeInHierarchy;
            if (before) EngineLoop.SendActivation(this, false);
            active = value;
            if (activeInHierarchy && !before) EngineLoop.SendActivation(this, true);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// DisallowMultipleComponent is not checked, so a second copy of such a component is added,
        /// where the engine refuses it.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var r in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
                {
                    if (r != null && GetComponent(r) == null && !r.IsAbstract) AddComponent(r);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Cloner.FillSerialized(component);
            if (component is Transform t)
            {
                if (transform.GetType() == type) return transform;
                replaceTransform(t);
                return t;
            }
            attachSilently(component);
            EngineLoop.ComponentAdded(component);
            return component;
        }

        /// A RectTransform takes the place of the plain Transform, keeping the parent and children.
        void replaceTransform(Transform t)
        {
            var old = transform;
            t.attach(this);
            components[components.IndexOf(old)] = t;
            transform = t;
            t.parentTransform = old.parentTransform;
            if (t.parentTransform != null) t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
            foreach (var child in old.children) child.parentTransform = t;
            t.children.AddRange(old.children);
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            old.children.Clear();
            old.parentTransform = null;
            old.destroyed = true;
        }

        internal void attachSilently(Component component)
        {
            component.attach(this);
            components.Add(component);
        }

        internal void setActiveSilently(bool value) { active = value; }

        public T GetComponent<T>() { return components.Where(c => c).OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => c).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            collect(transform, includeInactive, result);
            return result.ToArray();
        }

        /// Fills the list (emptied first) with the active children's T components.
        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            collect(transform, false, results);
        }

        static void collect<T>(Transform t, bool includeInactive, List<T> into)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            into.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.children.ToArray()) collect(child, includeInactive, into);
        }

        /// <summary>
        /// Components on inactive objects are returned too, while the engine skips inactive objects
        /// unless asked to include them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            for (var t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy) result.AddRange(t.gameObject.GetComponents<T>());
            }
            return result.ToArray();
        }

        internal override void destroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.destroyNow();
            if (activeInHierarchy) EngineLoop.SendActivation(this, false);
            foreach (var c in components.ToArray()) c.destroyNow();
            transform.SetParent(null);
            destroyed = true;
            all.Remove(this);
        }
    }
}
