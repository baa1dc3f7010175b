// Stand-in for the engine's Object.Instantiate: copies an object's serialized fields; a GameObject is copied with its
// children and components, references inside the copied hierarchy pointing to the copies; Awake/OnEnable follow.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Type[] engineCore = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = original.cloneFields();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = cloneStructure(sourceGo, map);
            root.name = sourceGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c) copyFields(c, (Component)pair.Value, map);
            }
            root.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            root.setActiveSilently(sourceGo.activeSelf || sourceGo.asset);
            if (root.activeInHierarchy) EngineLoop.SendActivation(root, true);
            return map[original];
        }

        static GameObject cloneStructure(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.setActiveSilently(false);
            if (source.transform is RectTransform) go.AddComponent<RectTransform>();
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => c && !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.attachSilently(copy);
                if (c is Behaviour b) ((Behaviour)copy).setEnabledSilently(b.enabled);
                map[c] = copy;
            }
            foreach (var child in source.transform.children.ToArray())
            {
                var childCopy = cloneStructure(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
                childCopy.setActiveSilently(child.gameObject.activeSelf);
            }
            return go;
        }

        static void copyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != null && Array.IndexOf(engineCore, t) < 0; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!serialized(f)) continue;
                    f.SetValue(target, copyValue(f.GetValue(source), map));
                }
            }
        }

        /// As the engine deserializes a new component: its serialized lists, arrays, events and [Serializable] objects are never null.
        internal static void FillSerialized(object target, int depth = 0)
        {
            // Unity's serialization depth limit is ten; this stops after seven nested levels.
            if (depth > 7) return;
            for (var t = target.GetType(); t != null && Array.IndexOf(engineCore, t) < 0; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!serialized(f) || f.GetValue(target) != null) continue;
                    var type = f.FieldType;
                    if (type.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    }
                    else if (type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type != typeof(string)
                        && (typeof(UnityEventBase).IsAssignableFrom(type) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                            || type.IsDefined(typeof(SerializableAttribute), false))
                        && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        var value = Activator.CreateInstance(type, true);
                        if (!(value is UnityEventBase) && !(value is IList)) FillSerialized(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static bool serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object copyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case UnityEventBase e: return e.cloneForInstance();
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(copyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(copyValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                // The copy takes the value's runtime type, whereas Unity, without
                // SerializeReference, rebuilds it as the field's declared type.
                var copy = Activator.CreateInstance(type);
                copyFields(value, copy, map);
                return copy;
            }
            // A value of a type Unity cannot serialize, such as a dictionary, is passed on as the
            // same instance, so original and copy share it. Unity would leave the copy's field as
            // its constructor set it.
            return value;
        }
    }
}
