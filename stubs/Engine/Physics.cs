// Stand-in for the Unity engine: physics (raycasts, colliders, rigidbodies, collision and trigger messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Transform transform => m_Collider == null ? null : m_Collider.transform;
    }

    public class Collision
    {
        internal Collider m_Other;

        public GameObject gameObject => m_Other == null ? null : m_Other.gameObject;
    }

    public class Collider : Component
    {
        internal static IEnumerable<Collider> All => PlayerLoop.Objects.Where(go => go != null).SelectMany(go => go.GetComponents<Collider>());

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal bool IsLive => this != null && enabled && gameObject != null && gameObject.activeInHierarchy;

        // Local-space box of the shape; false when there is no shape (e.g. a MeshCollider without mesh).
        internal virtual bool LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Overlaps are tested with the world-axis box around each shape's local box, so rotated
        /// boxes, spheres and capsules count as touching whenever those enclosing boxes meet,
        /// whereas Unity tests the exact shapes.
        /// </summary>
        internal bool WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            if (!LocalBox(out var c, out var s)) return false;
            ShapeMath.TransformBox(transform.localToWorldMatrix, c, s, out min, out max);
            return true;
        }

        // Distance along a unit world ray to the first entry into the shape; the ray must start outside.
        internal virtual bool RayEntry(Vector3 origin, Vector3 dir, out float t)
        {
            t = 0f;
            if (!LocalBox(out var c, out var s)) return false;
            var w2l = transform.worldToLocalMatrix;
            return ShapeMath.RayBox(w2l.MultiplyPoint3x4(origin), w2l.MultiplyVector(dir), c - s * 0.5f, c + s * 0.5f, out t);
        }

        internal Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void OnComponentAdded()
        {
            base.OnComponentAdded();
            var filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
            {
                center = filter.sharedMesh.bounds.center;
                size = filter.sharedMesh.bounds.size;
            }
        }

        internal override bool LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override void OnComponentAdded()
        {
            base.OnComponentAdded();
            var filter = GetComponent<MeshFilter>();
            if (sharedMesh == null && filter != null) sharedMesh = filter.sharedMesh;
        }

        /// <summary>
        /// The mesh's bounding box is used for both rays and overlaps, whereas Unity tests against
        /// the mesh's own triangles.
        /// </summary>
        internal override bool LocalBox(out Vector3 c, out Vector3 s)
        {
            c = s = Vector3.zero;
            if (sharedMesh == null) return false;
            c = sharedMesh.bounds.center;
            s = sharedMesh.bounds.size;
            return true;
        }
    }

    internal class SphereCollider : Collider
    {
        internal Vector3 center = Vector3.zero;
        internal float radius = 0.5f;

        internal override bool LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * (radius * 2f);
            return true;
        }

        internal override bool RayEntry(Vector3 origin, Vector3 dir, out float t)
        {
            var w2l = transform.worldToLocalMatrix;
            return ShapeMath.RaySphere(w2l.MultiplyPoint3x4(origin) - center, w2l.MultiplyVector(dir), radius, out t);
        }
    }

    /// <summary>
    /// With no RayEntry override, rays hit the capsule's box rather than its rounded shape, unlike
    /// Unity.
    /// </summary>
    internal class CapsuleCollider : Collider
    {
        internal Vector3 center = Vector3.zero;
        internal float radius = 0.5f;
        internal float height = 2f;

        internal override bool LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f);
            return true;
        }
    }

    public class Rigidbody : Component
    {
        internal static IEnumerable<Rigidbody> All => PlayerLoop.Objects.Where(go => go != null).SelectMany(go => go.GetComponents<Rigidbody>());

        private float m_Mass = 1f;
        private float m_Drag;
        private Vector3 m_Force;
        private Vector3 m_Acceleration;
        private Vector3 m_Impulse;
        private Vector3 m_VelocityChange;
        internal const float AngularDrag = 0.05f;

        public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1e-7f); } }
        public float drag { get { return m_Drag; } set { m_Drag = Mathf.Max(value, 0f); } }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: m_Force += force; break;
                case ForceMode.Acceleration: m_Acceleration += force; break;
                case ForceMode.Impulse: m_Impulse += force; break;
                case ForceMode.VelocityChange: m_VelocityChange += force; break;
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic)
            {
                ClearForces();
                return;
            }
            var v = velocity;
            v += (m_Force / m_Mass + m_Acceleration) * dt + m_Impulse / m_Mass + m_VelocityChange;
            if (useGravity) v += Physics.gravity * dt;
            v = v * (1f / (1f + m_Drag * dt));
            velocity = v;
            angularVelocity = angularVelocity * (1f / (1f + AngularDrag * dt));
            ClearForces();

            var t = transform;
            t.position = t.position + v * dt;
            if (angularVelocity.sqrMagnitude > 0f)
            {
                t.rotation = Quaternion.Euler(angularVelocity * (dt * Mathf.Rad2Deg)) * t.rotation;
            }
        }

        private void ClearForces()
        {
            m_Force = m_Acceleration = m_Impulse = m_VelocityChange = Vector3.zero;
        }
    }

    public static class Physics
    {
        internal static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        private static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (direction.sqrMagnitude <= 0f) return false;
            var dir = direction.normalized;
            Collider best = null;
            var bestT = maxDistance;
            foreach (var c in Live())
            {
                if (c.RayEntry(origin, dir, out var t) && t <= bestT)
                {
                    best = c;
                    bestT = t;
                }
            }
            if (best == null) return false;
            hitInfo.m_Collider = best;
            hitInfo.point = origin + dir * bestT;
            return true;
        }

        private static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (var c in Collider.All)
            {
                if (c.IsLive) list.Add(c);
            }
            return list;
        }

        /// <summary>
        /// Bodies are only moved and notified, and nothing stops two non-trigger bodies from
        /// passing through each other, whereas Unity pushes them apart.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (var rb in Rigidbody.All.ToArray())
            {
                if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(dt);
            }

            var live = Live();
            var boxes = new List<(Collider c, Vector3 min, Vector3 max)>();
            foreach (var c in live)
            {
                if (c.WorldBox(out var min, out var max)) boxes.Add((c, min, max));
            }
            var now = new HashSet<(Collider, Collider)>();
            var fresh = new List<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    if (!ShapeMath.Overlap(a.min, a.max, b.min, b.max)) continue;
                    var ra = a.c.attachedRigidbody;
                    var rbb = b.c.attachedRigidbody;
                    if (ra == null && rbb == null) continue;
                    if (ra != null && ra == rbb) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rbb == null || rbb.isKinematic)) continue;
                    var key = (a.c, b.c);
                    now.Add(key);
                    if (!contacts.Contains(key)) fresh.Add(key);
                }
            }
            // Pairs that stop overlapping are simply dropped and pairs that stay get no message,
            // so this step sends no OnCollisionStay, OnCollisionExit, OnTriggerStay or
            // OnTriggerExit, unlike Unity.
            contacts.Clear();
            contacts.UnionWith(now);

            foreach (var (a, b) in fresh)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter", new Collision { m_Other = b });
                    Send(b, "OnCollisionEnter", new Collision { m_Other = a });
                }
            }
        }

        private static void Send(Collider target, string message, object arg)
        {
            if (target == null || target.gameObject == null) return;
            target.gameObject.Dispatch(message, arg);
        }
    }

    internal static class ShapeMath
    {
        internal static void TransformBox(Matrix4x4 m, Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
        {
            var e = size * 0.5f;
            min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(
                    center.x + ((i & 1) == 0 ? -e.x : e.x),
                    center.y + ((i & 2) == 0 ? -e.y : e.y),
                    center.z + ((i & 4) == 0 ? -e.z : e.z));
                var p = m.MultiplyPoint3x4(corner);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
        }

        internal static Bounds WorldBounds(Matrix4x4 m, Bounds local)
        {
            TransformBox(m, local.center, local.size, out var min, out var max);
            var b = new Bounds();
            b.center = (min + max) * 0.5f;
            b.size = max - min;
            return b;
        }

        internal static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return amin.x <= bmax.x && amax.x >= bmin.x
                && amin.y <= bmax.y && amax.y >= bmin.y
                && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        // Slab test in the box's space; the ray parameter is unchanged by the affine map.
        internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                var t1 = (min[i] - o[i]) / d[i];
                var t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
            }
            t = tmin;
            return tmin <= tmax && tmin >= 0f;
        }

        internal static bool RaySphere(Vector3 o, Vector3 d, float r, out float t)
        {
            t = 0f;
            var a = Vector3.Dot(d, d);
            var b = 2f * Vector3.Dot(o, d);
            var c = Vector3.Dot(o, o) - r * r;
            if (c < 0f || a <= 0f) return false;
            var disc = b * b - 4f * a * c;
            if (disc < 0f) return false;
            t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
            return t >= 0f;
        }
    }
}
