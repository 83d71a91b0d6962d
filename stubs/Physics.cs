// Stand-in for the game engine (UnityEngine, UnityEngine.AI): box colliders, raycasts, trigger
// messages, a falling Rigidbody and a straight-line NavMeshAgent, as the project's scripts use them.
// Written from the callers, not from the engine.
using System;
using System.Collections.Generic;
using UnityEngine.AI;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    /// <summary>An axis-aligned box in world space: position + center, size, scaled by lossyScale.</summary>
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        internal override bool SelfEnabled { get { return m_Enabled; } }

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 s = t.lossyScale;
                Vector3 sz = Vector3.Scale(size, s);
                // Rotation is ignored here, so the box is only scaled and offset; in Unity a
                // collider's bounds is the world axis-aligned box around the rotated collider.
                return new Bounds(t.position + Vector3.Scale(center, s), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
            }
        }

        internal Rigidbody Body { get { return GetComponentInParent<Rigidbody>(); } }
    }

    /// <summary>The player's collider: the same box, 1 x 2 x 1 by default.</summary>
    public class CharacterController : Collider
    {
        public CharacterController() { size = new Vector3(1, 2, 1); }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>Mass 1: falls under gravity unless kinematic and comes to rest on the first collider below.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once here, so a read right after AddForce already shows it;
            // Unity applies added forces and torques during the next physics step.
            velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? torque : torque * Time.deltaTime;
        }

        /// <summary>
        /// Only a downward landing is resolved here, so bodies pass through colliders sideways or
        /// upward and landing zeroes the whole velocity, horizontal too; angularVelocity never
        /// turns the object; Unity resolves contacts in every direction, keeps sliding motion by
        /// friction, and rotates bodies.
        /// </summary>
        internal void Move(float dt, List<Collider> solids)
        {
            Transform tr = transform;
            Vector3 v = velocity;
            v.y -= 9.81f * dt;
            Vector3 delta = v * dt;
            // The body's own solid colliders give its lowest point and footprint.
            Vector3 pos = tr.position, lo = pos, hi = pos;
            bool any = false;
            foreach (Collider c in solids)
            {
                if (!Physics.Under(c.transform, tr)) continue;
                Bounds b = c.bounds;
                lo = any ? Min(lo, b.min) : b.min;
                hi = any ? Max(hi, b.max) : b.max;
                any = true;
            }
            float top = float.MinValue;
            if (v.y <= 0)
            {
                float middle = (lo.y + hi.y) / 2;
                foreach (Collider c in solids)
                {
                    if (Physics.Under(c.transform, tr)) continue;
                    Bounds b = c.bounds;
                    Vector3 min = b.min, max = b.max;
                    if (lo.x + delta.x > max.x || hi.x + delta.x < min.x || lo.z + delta.z > max.z || hi.z + delta.z < min.z) continue;
                    if (max.y <= Math.Max(middle, lo.y + 0.01f) && max.y >= lo.y + delta.y - 1e-4f && max.y > top) top = max.y;
                }
            }
            if (top > float.MinValue)
            {
                tr.position = pos + new Vector3(delta.x, top - lo.y, delta.z);
                velocity = Vector3.zero;
            }
            else
            {
                tr.position = pos + delta;
                velocity = v;
            }
        }

        static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        internal Collider m_Collider;

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public static class Physics
    {
        // Trigger pairs overlapping at the last step.
        static List<(Collider, Collider)> overlaps = new List<(Collider, Collider)>();

        /// <summary>The nearest enabled collider on an active scene object whose layer is in the mask
        /// (by default every layer but 2, "Ignore Raycast"; triggers too); a collider the ray starts
        /// inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~(1 << 2))
        {
            hitInfo = default(RaycastHit);
            float len = direction.magnitude;
            if (len < 1e-9f) return false;
            Vector3 d = direction / len;
            bool found = false;
            foreach (Component c in World.components)
            {
                Collider col = c as Collider;
                if (col == null || (layerMask & 1 << col.gameObject.layer) == 0 || !col.Usable) continue;
                float t;
                Vector3 n;
                if (Hit(col.bounds, origin, d, out t, out n) && t <= maxDistance)
                {
                    maxDistance = t;
                    hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, m_Collider = col };
                    found = true;
                }
            }
            return found;
        }

        static bool Hit(Bounds b, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0;
            normal = Vector3.zero;
            Vector3 min = b.min, max = b.max;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (axis < 0 || near > far || near < 0) return false;
            t = near;
            normal[axis] = d[axis] > 0 ? -1 : 1;
            return true;
        }

        internal static bool Under(Transform t, Transform root)
        {
            for (; !ReferenceEquals(t, null); t = t.parentRef) if (ReferenceEquals(t, root)) return true;
            return false;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
        }

        /// <summary>One physics step: bodies, agents, then trigger enter/stay/exit. Exit only for a pair
        /// whose colliders are both still usable: as in the engine, disabling, deactivating or
        /// destroying an overlapping collider sends none.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider> usable = new List<Collider>(), solids = new List<Collider>();
            List<Component> movers = new List<Component>();
            foreach (Component c in World.components)
            {
                if (c is Collider col && col.Usable) { usable.Add(col); if (!col.isTrigger) solids.Add(col); }
                else if ((c is Rigidbody rb && !rb.isKinematic || c is NavMeshAgent) && c.Usable) movers.Add(c);
            }
            foreach (Component c in movers)
            {
                if (c.Dead) continue;
                if (c is Rigidbody rb) rb.Move(dt, solids);
                else ((NavMeshAgent)c).Move(dt, solids);
            }
            Rigidbody[] bodies = new Rigidbody[usable.Count];
            for (int i = 0; i < usable.Count; i++) bodies[i] = usable[i].Body;
            List<(Collider, Collider)> now = new List<(Collider, Collider)>();
            for (int i = 0; i < usable.Count; i++)
            {
                for (int j = i + 1; j < usable.Count; j++)
                {
                    Collider a = usable[i], b = usable[j];
                    // Pairs with no Rigidbody on either side, such as two static colliders, still
                    // get trigger messages here; Unity sends them only when one of the two has a
                    // Rigidbody or is a CharacterController.
                    if (!a.isTrigger && !b.isTrigger || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (Overlap(a.bounds, b.bounds)) now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            List<(Collider, Collider)> before = overlaps;
            HashSet<(Collider, Collider)> was = new HashSet<(Collider, Collider)>(before), stays = new HashSet<(Collider, Collider)>(now);
            overlaps = now;
            foreach ((Collider, Collider) p in now) Trigger(was.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", p.Item1, p.Item2);
            foreach ((Collider, Collider) p in before) if (!stays.Contains(p) && p.Item1.Usable && p.Item2.Usable) Trigger("OnTriggerExit", p.Item1, p.Item2);
        }

        // To both colliders' objects and, when elsewhere, the objects holding their Rigidbodies.
        static void Trigger(string message, Collider a, Collider b)
        {
            GameObject ga = a.gameObject, gb = b.gameObject;
            Rigidbody ra = a.Dead ? null : a.Body, rb = b.Dead ? null : b.Body;
            World.SendToObject(ga, message, b);
            World.SendToObject(gb, message, a);
            if (ra != null && !ReferenceEquals(ra.gameObject, ga)) World.SendToObject(ra.gameObject, message, b);
            if (rb != null && !ReferenceEquals(rb.gameObject, gb)) World.SendToObject(rb.gameObject, message, a);
        }

        internal static void Clear() { overlaps.Clear(); }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight (horizontally) at the destination while farther than stoppingDistance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 target;
        bool hasTarget;

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set { target = value; hasTarget = true; }
        }

        /// <summary>
        /// This always returns true; Unity returns false when the destination cannot be requested,
        /// such as for an agent off the NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }

        public bool hasPath { get { return hasTarget && Flat(target - transform.position).magnitude > stoppingDistance + 1e-3f; } }

        public void ResetPath() { hasTarget = false; }

        static Vector3 Flat(Vector3 v) { v.y = 0; return v; }

        internal void Move(float dt, List<Collider> solids)
        {
            if (hasTarget)
            {
                Vector3 d = Flat(target - transform.position);
                float dist = d.magnitude, step = Math.Min(speed * dt, dist - stoppingDistance);
                // The object moves in a straight horizontal line at full speed, with no path
                // around obstacles, no acceleration and no turning; Unity's agent follows a path
                // over the baked NavMesh, accelerates and by default rotates toward its heading.
                if (step > 0) transform.position += d / dist * step;
            }
            // The navmesh lies on the static colliders: the agent keeps to the top of the one under it
            // (up to 2.5 units below or above its feet).
            Vector3 p = transform.position;
            float top = float.MinValue;
            foreach (Collider c in solids)
            {
                if (c is CharacterController || c.Body != null || c.GetComponentInParent<NavMeshAgent>() != null) continue;
                Bounds b = c.bounds;
                Vector3 min = b.min, max = b.max;
                if (p.x < min.x || p.x > max.x || p.z < min.z || p.z > max.z || max.y > p.y + 2.5f || max.y < p.y - 2.5f) continue;
                top = Math.Max(top, max.y);
            }
            if (top > float.MinValue && top != p.y)
            {
                p.y = top;
                transform.position = p;
            }
        }
    }
}
