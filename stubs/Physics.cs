// Stand-ins for UnityEngine's physics: box colliders as axis-aligned boxes in world space, layer
// masks, OverlapSphere and Raycast against them, trigger contacts (OnTriggerEnter once, OnTriggerExit
// when they part) after each fixed step, and a Rigidbody that integrates velocity and gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        static int s_NextLayer = 8;

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName)
        {
            int layer;
            if (!s_Layers.TryGetValue(layerName, out layer))
            {
                layer = s_NextLayer++;
                s_Layers[layerName] = layer;
            }
            return layer;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        internal bool IsLive { get { return m_Enabled && !m_Destroyed && m_GameObject.IsLive; } }

        internal virtual void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        float m_MaxAngularVelocity = 7f;

        public float maxAngularVelocity
        {
            get { return m_MaxAngularVelocity; }
            set { m_MaxAngularVelocity = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += Change(force, mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += Change(transform.TransformDirection(torque), mode);
            if (angularVelocity.magnitude > m_MaxAngularVelocity)
                angularVelocity = angularVelocity.normalized * m_MaxAngularVelocity;
        }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return v / mass;
                case ForceMode.VelocityChange: return v;
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                default: return v * (Time.fixedDeltaTime / mass);
            }
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 0f)
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<long> s_Ignored = new HashSet<long>();
        static HashSet<long> s_Contacts = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_Pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            s_Ignored = new HashSet<long>();
            s_Contacts = new HashSet<long>();
            s_Pairs.Clear();
        }

        static long LayerKey(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) s_Ignored.Add(LayerKey(layer1, layer2));
            else s_Ignored.Remove(LayerKey(layer1, layer2));
        }

        static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var hits = new List<Collider>();
            foreach (Collider c in Engine.s_Colliders.ToArray())
            {
                if (!c.IsLive || !InMask(c, layerMask)) continue;
                Vector3 min, max;
                c.WorldBox(out min, out max);
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y),
                    Mathf.Clamp(position.z, min.z, max.z));
                if ((closest - position).sqrMagnitude <= radius * radius) hits.Add(c);
            }
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            foreach (Collider c in Engine.s_Colliders.ToArray())
            {
                if (!c.IsLive || !InMask(c, layerMask)) continue;
                Vector3 min, max;
                c.WorldBox(out min, out max);
                if (RayHitsBox(ray, min, max, maxDistance)) return true;
            }
            return false;
        }

        static bool RayHitsBox(Ray ray, Vector3 min, Vector3 max, float maxDistance)
        {
            float tMin = 0f, tMax = maxDistance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            return true;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.WorldBox(out amin, out amax);
            b.WorldBox(out bmin, out bmax);
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y &&
                   amin.z <= bmax.z && amax.z >= bmin.z;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.s_Rigidbodies.ToArray())
                if (!rb.m_Destroyed && rb.gameObject.IsLive) rb.Integrate(dt);

            var live = new List<Collider>();
            foreach (Collider c in Engine.s_Colliders)
                if (c.IsLive) live.Add(c);
            var now = new HashSet<long>();
            var entered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (s_Ignored.Contains(LayerKey(a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!Overlap(a, b)) continue;
                    long key = ((long)Math.Min(a.m_InstanceId, b.m_InstanceId) << 32) | (uint)Math.Max(a.m_InstanceId, b.m_InstanceId);
                    now.Add(key);
                    if (!s_Contacts.Contains(key))
                    {
                        s_Pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
                        entered.Add(s_Pairs[key]);
                    }
                }
            }
            var exited = new List<KeyValuePair<Collider, Collider>>();
            foreach (long key in s_Contacts)
            {
                if (now.Contains(key)) continue;
                KeyValuePair<Collider, Collider> pair = s_Pairs[key];
                s_Pairs.Remove(key);
                if (pair.Key.IsLive && pair.Value.IsLive) exited.Add(pair);
            }
            s_Contacts = now;
            foreach (var pair in entered) Send(pair, "OnTriggerEnter");
            foreach (var pair in exited) Send(pair, "OnTriggerExit");
        }

        static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            // An entry reaches the second side only if the first side's message left both in play.
            bool exit = message == "OnTriggerExit";
            if (exit || pair.Key.IsLive && pair.Value.IsLive) Engine.SendToGameObject(pair.Key.gameObject, message, pair.Value);
            if (exit || pair.Key.IsLive && pair.Value.IsLive) Engine.SendToGameObject(pair.Value.gameObject, message, pair.Key);
        }
    }
}
