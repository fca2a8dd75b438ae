// Stand-in for the engine's Transform and RectTransform: a parent/child hierarchy with local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        /// <summary>
        /// With worldPositionStays true this stub restores only world position and rotation and
        /// leaves local scale unchanged, whereas Unity also adjusts local scale to keep the world
        /// scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public void SetAsFirstSibling()
        {
            // A transform with no parent is left where it is here, unlike Unity, where a root
            // object is moved first among the scene's root objects.
            if (m_Parent == null) return;
            m_Parent.children.Remove(this);
            m_Parent.children.Insert(0, this);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition), m_LocalScale);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 inParent = m_Parent == null ? v : m_Parent.InverseTransformVector(v);
            return Divide(Quaternion.Inverse(m_LocalRotation) * inParent, m_LocalScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);
        }


        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>Puts another transform (a RectTransform) in this one's place on its object.</summary>
        internal void ReplaceWith(Transform t)
        {
            t.m_LocalPosition = m_LocalPosition;
            t.m_LocalRotation = m_LocalRotation;
            t.m_LocalScale = m_LocalScale;
            t.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = t;
            foreach (Transform c in children) { c.m_Parent = t; t.children.Add(c); }
            children.Clear();
            gameObject.SetTransform(t);
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields here: setting anchoredPosition or sizeDelta moves or resizes
        /// nothing, unlike Unity, where anchoredPosition changes the local position.
        /// </summary>
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }
}
