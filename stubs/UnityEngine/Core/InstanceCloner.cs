// Stand-in for Unity's Instantiate (no Unity on this machine): clones a hierarchy with its
// components, copying their fields and pointing references inside the clone at the cloned objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class InstanceCloner
    {
        internal static Dictionary<Object, Object> CloneHierarchy(GameObject source, Transform parent, bool worldPositionStays)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject root = CloneObjects(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            Transform rootTransform = root.transform;
            if (parent != null)
            {
                if (worldPositionStays) rootTransform.SetParent(parent, true);
                else
                {
                    Vector3 p = rootTransform.localPosition;
                    Quaternion r = rootTransform.localRotation;
                    Vector3 s = rootTransform.localScale;
                    rootTransform.SetParent(parent, false);
                    rootTransform.localPosition = p;
                    rootTransform.localRotation = r;
                    rootTransform.localScale = s;
                }
            }
            if (source.activeSelf) root.SetActive(true);
            return map;
        }

        /// <summary>Creates the GameObjects and components, inactive at the root so no message runs yet.</summary>
        private static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.SetActive(false);
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            go.transform.CopyLocal(source.transform);
            map[source.transform] = go.transform;
            foreach (Component c in source.Components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Components.Add(copy);
                copy.Attach(go);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.Children)
            {
                GameObject childCopy = CloneObjects(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
                childCopy.transform.CopyLocal(child);
                childCopy.SetActive(child.gameObject.activeSelf);
            }
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(engine || Serialized(f))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map, 0));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        /// <summary>Gives a new component's serialized fields the values the engine's serializer gives
        /// them: empty strings, arrays and lists, and new [Serializable] objects (UnityEvent among them).</summary>
        internal static void InitSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !Serialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        /// <summary>Public and [SerializeField] fields, as the engine serializes them (delegates are not).</summary>
        private static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        /// <summary>References into the cloned hierarchy point at the clones; arrays, lists, dictionaries
        /// and [Serializable] classes are copied.</summary>
        private static object Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value is Delegate || depth > 7) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(Remap(item, map, depth + 1));
                return copy;
            }
            // Dictionaries are copied entry by entry, keeping the keys and remapping the values.
            // Unity's serializer does not serialize dictionaries, so a Unity clone does not
            // receive the source's entries.
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dictionary) copy[e.Key] = Remap(e.Value, map, depth + 1);
                return copy;
            }
            if (type.IsClass && type.IsSerializable && type.Assembly != typeof(int).Assembly)
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every instance field of a [Serializable] class is copied, including
                        // private fields without [SerializeField] and fields marked
                        // [NonSerialized]. Unity's serializer leaves those out of the copy.
                        f.SetValue(copy, Remap(f.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }

        private sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return o.GetInstanceID();
            }
        }
    }
}
