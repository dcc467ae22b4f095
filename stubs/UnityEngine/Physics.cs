// Stand-in for the Unity engine's physics (colliders, rigidbodies, ray and sphere queries), written for this project.
// What it really does: colliders are simple world-space shapes worked out from their transform: Collider and
// BoxCollider a box (Collider alone: a unit box), CapsuleCollider a Y-axis capsule (radius 0.5, height 2); scale
// comes from the transform. Queries test enabled colliders on active objects whose layer is in the mask; RaycastAll
// and RaycastNonAlloc give hits in the order the colliders are found, not by distance, as Unity leaves their order
// undefined (rays starting inside a shape do not hit it, as in Unity).
// Rigidbody: each frame after FixedUpdate, gravity and Force forces change the velocity, constraints freeze
// position axes, and position += velocity * dt. A rigidbody whose object carries a collider is stopped by other
// colliders along its path (a ray from its position) and slides along them; there is no other collision
// response. Collider2D.OverlapPoint tests a unit box in the x/y plane.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        /// <summary>
        /// Only Force and VelocityChange exist in this stub; Unity's ForceMode also has Impulse and
        /// Acceleration.
        /// </summary>
        Force = 0,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// This stub has no None or rotation flags, unlike Unity, whose FreezeRotation bits make up
        /// the rest of FreezeAll.
        /// </summary>
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
        FreezeAll = 126
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;

        public Collider collider { get { return m_Collider; } }

        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody rb = m_Collider.attachedRigidbody;
                return rb != null ? rb.transform : m_Collider.transform;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        /// <summary>Ray (unit direction) against this shape; false when the origin is inside.</summary>
        internal virtual bool Raycast(Vector3 o, Vector3 d, float max, out float dist, out Vector3 normal)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 c = t.TransformPoint(LocalCenter);
            Vector3 lo = Div(inv * (o - c), s);
            Vector3 ld = Div(inv * d, s);
            Vector3 h = LocalSize * 0.5f;
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = Get(lo, i), di = Get(ld, i), hi = Get(h, i);
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < -hi || oi > hi) { dist = 0f; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tEnter) { tEnter = near; axis = i; sign = di > 0 ? -1f : 1f; }
                if (far < tExit) tExit = far;
            }
            dist = tEnter;
            normal = Vector3.zero;
            if (axis < 0 || tEnter > tExit || tEnter < 0f || tEnter > max) return false;
            Vector3 ln = Vector3.zero;
            Set(ref ln, axis, sign);
            normal = (t.rotation * Div(ln, s)).normalized;
            return true;
        }

        internal virtual Vector3 ClosestPoint(Vector3 p)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 c = t.TransformPoint(LocalCenter);
            Vector3 lp = Div(Quaternion.Inverse(t.rotation) * (p - c), s);
            Vector3 h = LocalSize * 0.5f;
            lp = new Vector3(Mathf.Clamp(lp.x, -h.x, h.x), Mathf.Clamp(lp.y, -h.y, h.y), Mathf.Clamp(lp.z, -h.z, h.z));
            return c + t.rotation * Vector3.Scale(lp, s);
        }

        internal static Vector3 Div(Vector3 a, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : a.x / s.x, s.y == 0f ? 0f : a.y / s.y, s.z == 0f ? 0f : a.z / s.z);
        }

        internal static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        internal static void Set(ref Vector3 v, int i, float f)
        {
            if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        /// <summary>
        /// Radius and height are fixed in this stub and the axis is always Y, unlike Unity, where
        /// radius, height and direction are settable.
        /// </summary>
        const float Radius = 0.5f;
        const float Height = 2f;

        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            r = Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float half = Math.Max(0f, Height * Math.Abs(s.y) * 0.5f - r);
            Vector3 c = transform.TransformPoint(center);
            Vector3 w = (transform.rotation * Vector3.up).normalized;
            a = c - w * half;
            b = c + w * half;
        }

        internal override bool Raycast(Vector3 o, Vector3 d, float max, out float dist, out Vector3 normal)
        {
            Vector3 a, b;
            float r;
            Segment(out a, out b, out r);
            return Shapes.RayCapsule(o, d, a, b, r, max, out dist, out normal);
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 a, b;
            float r;
            Segment(out a, out b, out r);
            Vector3 q = Shapes.ClosestOnSegment(p, a, b);
            Vector3 v = p - q;
            return v.magnitude <= r ? p : q + v.normalized * r;
        }
    }

    internal static class Shapes
    {
        internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, float max, out float dist, out Vector3 normal)
        {
            dist = 0f;
            normal = Vector3.zero;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d);
            float cc = m.sqrMagnitude - r * r;
            if (cc < 0f) return false;          // inside
            float disc = b * b - cc;
            if (b > 0f || disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > max) return false;
            dist = t;
            normal = (o + d * t - c).normalized;
            return true;
        }

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float l = ab.sqrMagnitude;
            if (l < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        internal static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, float max, out float dist, out Vector3 normal)
        {
            dist = 0f;
            normal = Vector3.zero;
            if ((o - ClosestOnSegment(o, a, b)).sqrMagnitude < r * r) return false;   // inside
            float best = float.PositiveInfinity;
            Vector3 bestN = Vector3.zero;
            float t;
            Vector3 n;
            if (RaySphere(o, d, a, r, max, out t, out n) && t < best) { best = t; bestN = n; }
            if (RaySphere(o, d, b, r, max, out t, out n) && t < best) { best = t; bestN = n; }
            Vector3 axis = b - a;
            float len = axis.magnitude;
            if (len > 1e-6f)
            {
                Vector3 w = axis / len;
                Vector3 dp = d - w * Vector3.Dot(d, w);
                Vector3 op = (o - a) - w * Vector3.Dot(o - a, w);
                float qa = dp.sqrMagnitude, qb = 2f * Vector3.Dot(dp, op), qc = op.sqrMagnitude - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float tc = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                    float along = Vector3.Dot(o + d * tc - a, w);
                    if (tc >= 0f && tc <= max && along >= 0f && along <= len && tc < best)
                    {
                        best = tc;
                        Vector3 hp = o + d * tc;
                        bestN = (hp - (a + w * along)).normalized;
                    }
                }
            }
            if (float.IsPositiveInfinity(best)) return false;
            dist = best;
            normal = bestN;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public RigidbodyConstraints constraints;
        Vector3 pendingAcceleration;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.VelocityChange) velocity += force;
            else pendingAcceleration += force / mass;
        }

        internal void Simulate(float dt)
        {
            // Gravity always applies in this stub, unlike Unity, where useGravity can turn it off.
            Vector3 acc = pendingAcceleration + Physics.gravity;
            pendingAcceleration = Vector3.zero;
            velocity += acc * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
            Vector3 move = velocity * dt;
            if (move.sqrMagnitude < 1e-12f) return;
            Collider[] own = gameObject.GetComponentsInChildren<Collider>();
            bool solid = Array.Exists(own, c => c.enabled);
            if (!solid)
            {
                transform.position += move;
                return;
            }
            for (int pass = 0; pass < 2 && move.sqrMagnitude > 1e-12f; pass++)
            {
                RaycastHit hit;
                Vector3 from = transform.position;
                if (!Physics.Sweep(from, move, own, out hit))
                {
                    transform.position = from + move;
                    return;
                }
                transform.position = from + move.normalized * hit.distance;
                float into = Vector3.Dot(velocity, hit.normal);
                if (into < 0f) velocity -= hit.normal * into;
                Vector3 rest = move * (1f - hit.distance / move.magnitude);
                move = rest - hit.normal * Math.Min(0f, Vector3.Dot(rest, hit.normal));
            }
        }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    Collider col = c as Collider;
                    if (col != null && col.enabled && !col.destroyed) yield return col;
                }
            }
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude < 0.5f) return hits;
            foreach (Collider col in Colliders(layerMask))
            {
                float dist;
                Vector3 n;
                if (!col.Raycast(origin, d, maxDistance, out dist, out n)) continue;
                RaycastHit h = new RaycastHit();
                h.m_Collider = col;
                h.distance = dist;
                h.point = origin + d * dist;
                h.normal = n;
                hits.Add(h);
            }
            return hits;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, maxDistance, layerMask).ToArray();
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            int n = 0;
            foreach (Collider col in Colliders(layerMask))
            {
                if (n >= results.Length) break;
                if ((col.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) results[n++] = col;
            }
            return n;
        }

        internal static bool Sweep(Vector3 from, Vector3 move, Collider[] own, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            hit.distance = float.PositiveInfinity;
            foreach (RaycastHit h in Cast(from, move, move.magnitude, AllLayers))
            {
                if (Array.IndexOf(own, h.m_Collider) < 0 && h.distance < hit.distance) hit = h;
            }
            return hit.m_Collider != null;
        }

        internal static void Simulate(float dt)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    Rigidbody rb = c as Rigidbody;
                    if (rb != null && !rb.destroyed) rb.Simulate(dt);
                }
            }
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>Unit box (times the world scale) around the world position, in x/y.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position;
            float hw = Math.Abs(s.x) * 0.5f, hh = Math.Abs(s.y) * 0.5f;
            return point.x >= c.x - hw && point.x <= c.x + hw && point.y >= c.y - hh && point.y <= c.y + hh;
        }
    }
}
