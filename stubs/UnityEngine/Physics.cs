// Stand-in for the engine's physics: box and capsule colliders as turned, scaled boxes; raycasts; trigger messages; rigidbodies that hold their flags.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every shape is a box in its object's local space, turned and scaled by the transform. Rays
    /// test these boxes exactly, while triggers compare axis-aligned world bounds once a frame, so
    /// overlaps are looser than Unity's. Rigidbodies never move.
    /// </summary>
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

        internal bool Live { get { return !destroyed && m_Enabled && gameObject.activeInHierarchy; } }

        /// <summary>Where the ray enters this collider, or -1.</summary>
        internal float Intersect(Ray ray)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            Vector3 o = transform.InverseTransformPoint(ray.origin) - c;
            Vector3 d = transform.InverseTransformVector(ray.direction);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float half = (axis == 0 ? s.x : axis == 1 ? s.y : s.z) / 2;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < -half || oa > half) return -1;
                    continue;
                }
                float t1 = (-half - oa) / da, t2 = (half - oa) / da;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }

        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(c.x + s.x * ((i & 1) - 0.5f), c.y + s.y * (((i >> 1) & 1) - 0.5f), c.z + s.z * (((i >> 2) & 1) - 0.5f));
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        /// <summary>
        /// Always upright along local y with square corners: a ray or trigger touching a corner
        /// counts here but would miss Unity's rounded capsule.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius);
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public RigidbodyConstraints constraints;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest hit among enabled colliders of active objects on the mask's layers; triggers are hit too.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in PlayerLoop.colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Live) continue;
                float d = c.Intersect(ray);
                if (d < 0 || d > best) continue;
                best = d;
                hit = true;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hit;
        }

        /// <summary>Trigger pairs: a trigger collider and another collider, one of whose objects carries a rigidbody.</summary>
        internal static void UpdateTriggers()
        {
            var now = new HashSet<(Collider, Collider)>();
            var triggers = new List<(Collider, Vector3, Vector3)>();
            foreach (Collider c in PlayerLoop.colliders)
                if (c.isTrigger && c.Live)
                {
                    c.WorldBounds(out Vector3 tmin, out Vector3 tmax);
                    triggers.Add((c, tmin, tmax));
                }
            foreach (Rigidbody rb in PlayerLoop.rigidbodies)
            {
                if (rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                // Only colliders on the rigidbody's own object take part; in Unity, colliders on
                // its child objects belong to it too, and trigger messages also reach the
                // rigidbody's object.
                foreach (Component comp in rb.gameObject.components)
                {
                    if (!(comp is Collider own) || !own.Live) continue;
                    own.WorldBounds(out Vector3 min, out Vector3 max);
                    foreach ((Collider other, Vector3 omin, Vector3 omax) in own.isTrigger ? AllBounds() : triggers)
                    {
                        if (other == own || other.gameObject == own.gameObject) continue;
                        if (min.x <= omax.x && max.x >= omin.x && min.y <= omax.y && max.y >= omin.y && min.z <= omax.z && max.z >= omin.z)
                            now.Add(Order(own, other));
                    }
                }
            }
            // Only Enter and Exit are sent; Unity also sends OnTriggerStay every physics step.
            foreach (var pair in now)
                if (!touching.Contains(pair)) Notify(pair, "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) Notify(pair, "OnTriggerExit");
            touching = now;
        }

        static IEnumerable<(Collider, Vector3, Vector3)> AllBounds()
        {
            foreach (Collider c in PlayerLoop.colliders)
            {
                if (!c.Live) continue;
                c.WorldBounds(out Vector3 min, out Vector3 max);
                yield return (c, min, max);
            }
        }

        static (Collider, Collider) Order(Collider a, Collider b)
        {
            return a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
        }

        static void Notify((Collider a, Collider b) pair, string message)
        {
            PlayerLoop.Send(pair.a.gameObject, message, pair.b);
            PlayerLoop.Send(pair.b.gameObject, message, pair.a);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
