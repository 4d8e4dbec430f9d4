// Stands in for the Unity engine: colliders, rigidbodies and trigger enters. No gravity and no
// collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public float maxAngularVelocity = 7f;
        Vector3 m_AngularVelocity;

        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value.magnitude > maxAngularVelocity ? value.normalized * maxAngularVelocity : value; }
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = m_AngularVelocity + transform.rotation * torque * Time.deltaTime;
        }

        internal void Spin()
        {
            float speed = m_AngularVelocity.magnitude;
            if (speed < 1e-6f)
                return;
            // Spin ignores constraints, so a body with FreezeRotation still turns here, unlike
            // Unity, which keeps frozen axes still.
            transform.rotation = Quaternion.AngleAxis(speed * Time.deltaTime * Mathf.Rad2Deg, m_AngularVelocity) * transform.rotation;
            m_AngularVelocity = m_AngularVelocity * (1f - 0.05f * Time.deltaTime);
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal abstract Vector3 Extents { get; }

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            // Only the centre follows the transform's rotation. The extents stay on the world
            // axes, so a rotated collider is tested as an unrotated box, unlike Unity, which tests
            // the rotated shape.
            Vector3 e = Vector3.Scale(Extents, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(center);
            min = c - e;
            max = c + e;
        }

        internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents { get { return size / 2f; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// A capsule is tested as its bounding box upright along Y, with no rounded ends, unlike
        /// Unity's true capsule.
        /// </summary>
        internal override Vector3 Extents { get { return new Vector3(radius, Math.Max(height / 2f, radius), radius); } }
    }

    public static class Physics
    {
        internal static readonly HashSet<long> overlaps = new HashSet<long>();

        // Sends OnTriggerEnter to both objects when two colliders start to overlap, at least one a
        // trigger and one of them on a Rigidbody.
        internal static void Step()
        {
            foreach (Rigidbody body in Host.Live<Rigidbody>())
                body.Spin();

            List<Collider> all = Host.Live<Collider>().FindAll(c => c.enabled);
            int n = all.Count;
            Vector3[] min = new Vector3[n], max = new Vector3[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                all[i].Bounds(out min[i], out max[i]);
                bodies[i] = all[i].attachedRigidbody;
            }
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> enters = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < n; i++)
            {
                if (bodies[i] == null)
                    continue;
                for (int j = 0; j < n; j++)
                {
                    if (i == j || (bodies[j] != null && j < i) || bodies[i] == bodies[j])
                        continue;
                    if (!all[i].isTrigger && !all[j].isTrigger)
                        continue;
                    if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y
                        || min[i].z > max[j].z || min[j].z > max[i].z)
                        continue;
                    long key = Key(all[i], all[j]);
                    now.Add(key);
                    if (!overlaps.Contains(key))
                        enters.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
                }
            }
            overlaps.Clear();
            overlaps.UnionWith(now);
            foreach (KeyValuePair<Collider, Collider> pair in enters)
            {
                Send(pair.Key, pair.Value);
                Send(pair.Value, pair.Key);
            }
        }

        static long Key(Collider a, Collider b)
        {
            long x = a.id, y = b.id;
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        static void Send(Collider to, Collider other)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy)
                return;
            foreach (Component c in to.gameObject.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                    mb.Call("OnTriggerEnter", other);
            }
        }

        // Tests the colliders' boxes; a collider that holds the origin is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            // Disabled colliders are tested too, unlike Unity, whose raycasts skip them; Step
            // filters them out but Raycast does not.
            foreach (Collider c in Host.Live<Collider>())
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                if (Inside(origin, min, max))
                    continue;
                float near = 0, far = maxDistance;
                if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
                    && Slab(origin.z, d.z, min.z, max.z, ref near, ref far))
                    return true;
            }
            return false;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-8f)
                return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
