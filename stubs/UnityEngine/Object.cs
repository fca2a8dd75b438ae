// Stand-in for the engine's UnityEngine.Object: names, the engine's null semantics for destroyed objects, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Objects count as null once marked destroyed, and components live in their GameObject's list
    /// with the transform always first. Every creation, activation and destruction is reported to
    /// PlayerLoop, which keeps the scene lists and sends the messages.
    /// </summary>
    public class Object
    {
        internal string m_Name = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { PlayerLoop.QueueDestroy(obj); }

        public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (KeyValuePair<Type, List<Component>> same in PlayerLoop.byType)
                if (typeof(T).IsAssignableFrom(same.Key))
                    foreach (Component c in same.Value)
                        if (!c.destroyed && c.gameObject.activeInHierarchy) found.Add((T)(Object)c);
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool isPrefab;
        string m_Tag = "Untagged";

        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }


        public GameObject(string name)
        {
            m_Name = name;
            SetTransform(new Transform());
            PlayerLoop.Register(this);
        }

        internal void SetTransform(Transform t)
        {
            t.m_GO = this;
            if (components.Count == 0) components.Add(t); else components[0] = t;
            transform = t;
        }

        /// <summary>
        /// Tags are never checked against a defined list here; Unity throws when a tag that is not
        /// defined is set or searched for.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            if (value)
            {
                m_Active = true;
                if (activeInHierarchy) PlayerLoop.Activate(this);
            }
            else
            {
                bool was = activeInHierarchy;
                if (was) PlayerLoop.Deactivate(this);
                m_Active = false;
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
                return transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.m_GO = this;
            components.Add(comp);
            Serializer.ApplyDefaults(comp);
            PlayerLoop.ComponentAdded(comp);
            return comp;
        }

        /// <summary>
        /// Matches the exact name only; Unity's Find also takes a slash-separated hierarchy path,
        /// which finds nothing here.
        /// </summary>
        public static GameObject Find(string name)
        {
            return PlayerLoop.sceneObjects.FirstOrDefault(g => !g.destroyed && g.m_Name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.sceneObjects.Where(g => !g.destroyed && g.m_Tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GO;

        public GameObject gameObject { get { return m_GO; } }
        public Transform transform { get { return m_GO.transform; } }
        public string tag { get { return m_GO.tag; } set { m_GO.tag = value; } }

        public T GetComponent<T>() { return m_GO.GetComponent<T>(); }
        public bool CompareTag(string tag) { return m_GO.CompareTag(tag); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) PlayerLoop.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }
}
