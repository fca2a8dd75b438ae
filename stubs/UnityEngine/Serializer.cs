// Stand-in for the engine's serializer: the field values a new component gets, and Instantiate's copy of an object with its references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields the engine serializes: public or [SerializeField], not static, of a serializable type.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && IsSerializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Object).Assembly) || IsSerializableClass(t)
                || (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
                && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        /// <summary>What a scene or AddComponent gives: no null strings, arrays, lists or serializable class values.</summary>
        internal static void ApplyDefaults(object target, int depth = 0)
        {
            // Nesting stops after depth 7 in this stub, while Unity's serializer stops at a depth
            // of ten levels.
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object value = f.GetValue(target);
                Type t = f.FieldType;
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t) || IsSerializableClass(t)) value = NewInstance(t, depth);
                    f.SetValue(target, value);
                }
                if (value is IList items && !(value is Object))
                {
                    Type element = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
                    if (element == typeof(string) || (element != null && IsSerializableClass(element)))
                        for (int i = 0; i < items.Count; i++)
                            if (items[i] == null) items[i] = element == typeof(string) ? "" : NewInstance(element, depth);
                }
                else if (value != null && IsSerializableClass(t)) ApplyDefaults(value, depth + 1);
            }
        }

        static object NewInstance(Type t, int depth)
        {
            object o = Activator.CreateInstance(t, true);
            if (IsSerializableClass(t)) ApplyDefaults(o, depth + 1);
            return o;
        }

        /// <summary>A copy of a serialized value: object references remapped into the clone, class values copied.</summary>
        internal static object CopyValue(object value, Type t, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
            if (t.IsArray)
            {
                var source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), t.GetElementType(), map), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, t.GetGenericArguments()[0], map));
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var clones = new List<GameObject>();
            GameObject root = CloneTree(source, null, map, clones);
            root.m_Name = source.m_Name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform))
                    Serializer.CopyFields(from, pair.Value, map);
            foreach (GameObject go in clones)
                foreach (Component comp in go.components) PlayerLoop.Attach(comp);
            if (root.activeInHierarchy) PlayerLoop.Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> clones)
        {
            var go = new GameObject(source.m_Name) { layer = source.layer, tag = source.tag, m_Active = source.m_Active };
            if (source.transform is RectTransform rect)
            {
                // Only sizeDelta and anchoredPosition carry over to the clone in this stub, unlike
                // Unity's Instantiate, which also keeps the anchors, pivot and the other
                // RectTransform settings.
                go.transform.ReplaceWith(new RectTransform { sizeDelta = rect.sizeDelta, anchoredPosition = rect.anchoredPosition });
            }
            Transform t = go.transform;
            t.m_LocalPosition = source.transform.m_LocalPosition;
            t.m_LocalRotation = source.transform.m_LocalRotation;
            t.m_LocalScale = source.transform.m_LocalScale;
            if (parent != null) { t.m_Parent = parent; parent.children.Add(t); }
            map[source] = go;
            map[source.transform] = t;
            clones.Add(go);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GO = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, t, map, clones);
            return go;
        }
    }
}
