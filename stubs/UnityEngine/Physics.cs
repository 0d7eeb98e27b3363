// Stand-in for the game engine (UnityEngine): plain physics. Colliders are oriented boxes; rays hit
// the nearest one; rigidbodies move by their velocity; overlapping pairs send trigger and collision
// messages. There is no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each fixed Step moves rigidbodies by velocity times dt. It then builds a world-space
    /// oriented box for every live collider and tests the pairs whose first collider has a
    /// rigidbody. It compares this step's overlapping pairs with the previous step's set in
    /// touching, which drives the enter, stay and exit messages. Each pair is keyed by two
    /// per-collider ids, given on first sight and packed into one long, so the key does not depend
    /// on order. Raycast walks every collider and keeps the nearest slab-test hit within range and
    /// mask.
    /// </summary>
    public sealed class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public struct LayerMask
    {
        /// <summary>Layer names, as a project's settings give them.</summary>
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" , "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }

        /// <summary>World centre, unit axes and half extents of the box.</summary>
        internal void WorldBox(out Vector3 c, out Vector3[] axes, out Vector3 half)
        {
            Vector3 center, size;
            LocalBox(out center, out size);
            c = transform.TransformPoint(center);
            axes = new Vector3[3];
            half = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                var unit = Vector3.zero;
                unit[i] = size[i] * 0.5f;
                Vector3 v = transform.TransformVector(unit);
                half[i] = v.magnitude;
                var axis = Vector3.zero;
                axis[i] = 1;
                axes[i] = half[i] > 1e-6f ? v / half[i] : transform.rotation * axis;
            }
        }

        public Bounds bounds
        {
            get
            {
                var box = new Physics.Box(this);
                return new Bounds(box.c, box.max - box.min);
            }
        }

        internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        /// <summary>The box of the object's mesh, or a unit box.</summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            var filter = GetComponent<MeshFilter>();
            Mesh mesh = sharedMesh ?? (filter != null ? filter.sharedMesh : null);
            if (mesh != null && mesh.vertices.Length > 0)
            {
                var b = mesh.bounds;
                c = b.center;
                s = b.size;
            }
            else base.LocalBox(out c, out s);
        }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>
        /// A wheel is a cube as wide as the wheel and is tested like any other box, unlike Unity's
        /// WheelCollider, which casts along its suspension.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (radius * 2); }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        bool sleeping;

        /// <summary>A force acting for one fixed step.</summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * (Time.fixedDeltaTime / mass);
            sleeping = false;
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
            sleeping = true;
        }

        /// <summary>
        /// Unity also applies gravity to bodies that use it and resolves contacts; here a body only
        /// moves by its velocity, so nothing falls or stops on touch.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (isKinematic || (sleeping && velocity == Vector3.zero) || !go.activeInHierarchy) return;
            sleeping = false;
            transform.position += velocity * dt;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                var rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }

        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;

        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        struct Pair
        {
            public Collider a, b;
            public bool trigger;
        }

        static readonly Dictionary<long, Pair> touching = new Dictionary<long, Pair>();
        static readonly Dictionary<Collider, int> ids = new Dictionary<Collider, int>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest enabled collider on an active object whose layer is in the mask; a
        /// ray that starts inside a collider does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            foreach (var col in Engine.colliders)
            {
                if (!col.Live || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
                float t;
                Vector3 normal;
                if (RayBox(col, origin, dir, out t, out normal) && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = col };
                }
            }
            return found;
        }

        static bool RayBox(Collider col, Vector3 origin, Vector3 dir, out float hit, out Vector3 normal)
        {
            Vector3 c, half;
            Vector3[] axes;
            col.WorldBox(out c, out axes, out half);
            hit = 0;
            normal = Vector3.zero;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axisIn = 0;
            float signIn = 1;
            Vector3 rel = origin - c;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(rel, axes[i]), d = Vector3.Dot(dir, axes[i]);
                if (Math.Abs(o) > half[i]) inside = false;
                if (Math.Abs(d) < 1e-9f)
                {
                    if (Math.Abs(o) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - o) / d, t2 = (half[i] - o) / d;
                float sign = -1;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1; }
                if (t1 > tMin) { tMin = t1; axisIn = i; signIn = sign; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (inside || tMin < 0) return false;
            hit = tMin;
            normal = axes[axisIn] * signIn;
            return true;
        }

        /// <summary>One fixed step: rigidbodies move, then overlaps that begin, last or end send
        /// their trigger or collision messages.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in Engine.rigidbodies.ToArray()) rb.Integrate(dt);

            var live = Engine.colliders.FindAll(c => c.Live);
            var boxes = new Dictionary<Collider, Box>();
            foreach (var c in live) boxes[c] = new Box(c);
            var now = new Dictionary<long, Pair>();
            foreach (var a in live)
            {
                Box ba = boxes[a];
                // Any rigidbody, kinematic or not, makes a pair report collisions here; Unity
                // sends collision messages only where at least one body is non-kinematic.
                if (ba.body == null) continue;
                foreach (var b in live)
                {
                    Box bb = boxes[b];
                    if (ReferenceEquals(ba.body, bb.body) || (bb.body != null && Id(b) < Id(a))) continue;
                    if (!ba.Overlaps(bb)) continue;
                    now[Key(a, b)] = new Pair { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                }
            }
            foreach (var entry in now)
            {
                var p = entry.Value;
                bool began = !touching.ContainsKey(entry.Key);
                if (p.trigger)
                {
                    // OnTriggerStay is never sent here, unlike Unity, which sends it every physics
                    // step while a trigger overlap lasts.
                    if (began) SendTrigger(p, "OnTriggerEnter");
                }
                else SendCollision(p, began ? "OnCollisionEnter" : "OnCollisionStay");
            }
            foreach (var entry in touching)
            {
                if (now.ContainsKey(entry.Key)) continue;
                if (entry.Value.trigger) SendTrigger(entry.Value, "OnTriggerExit");
                else SendCollision(entry.Value, "OnCollisionExit");
            }
            touching.Clear();
            foreach (var entry in now) touching[entry.Key] = entry.Value;
        }

        static long Key(Collider a, Collider b)
        {
            long x = Id(a), y = Id(b);
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        static int Id(Collider c)
        {
            int id;
            if (!ids.TryGetValue(c, out id)) ids[c] = id = ids.Count + 1;
            return id;
        }

        static void Send(Collider self, string message, object arg)
        {
            if (!self || !self.gameObject) return;
            self.gameObject.SendMessage(message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, arg);
        }

        static void SendTrigger(Pair p, string message)
        {
            Send(p.a, message, p.b);
            Send(p.b, message, p.a);
        }

        static void SendCollision(Pair p, string message)
        {
            Send(p.a, message, MakeCollision(p.a, p.b));
            Send(p.b, message, MakeCollision(p.b, p.a));
        }

        /// <summary>The contact is the point of the other box nearest this box's centre.</summary>
        static Collision MakeCollision(Collider self, Collider other)
        {
            var collision = new Collision { collider = other, contacts = new ContactPoint[0] };
            Rigidbody ra = self ? self.attachedRigidbody : null, rb = other ? other.attachedRigidbody : null;
            collision.relativeVelocity = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
            if (!self || !other) return collision;
            Vector3 c, oc, half;
            Vector3[] axes;
            self.WorldBox(out c, out axes, out half);
            other.WorldBox(out oc, out axes, out half);
            Vector3 rel = c - oc, point = oc;
            for (int i = 0; i < 3; i++) point += axes[i] * Mathf.Clamp(Vector3.Dot(rel, axes[i]), -half[i], half[i]);
            Vector3 normal = (c - point).normalized;
            collision.contacts = new[] { new ContactPoint { point = point, normal = normal } };
            return collision;
        }

        /// <summary>A collider's world box for one step.</summary>
        internal class Box
        {
            public Vector3 c, half, min, max;
            public Vector3[] axes;
            public Rigidbody body;

            public Box(Collider col)
            {
                col.WorldBox(out c, out axes, out half);
                body = col.attachedRigidbody;
                var e = Vector3.zero;
                for (int i = 0; i < 3; i++)
                    e += new Vector3(Math.Abs(axes[i].x), Math.Abs(axes[i].y), Math.Abs(axes[i].z)) * half[i];
                min = c - e;
                max = c + e;
            }

            /// <summary>Bounds first, then the separating-axis test of the two oriented boxes.</summary>
            public bool Overlaps(Box o)
            {
                if (max.x <= o.min.x || o.max.x <= min.x || max.y <= o.min.y || o.max.y <= min.y || max.z <= o.min.z || o.max.z <= min.z)
                    return false;
                Vector3 t = o.c - c;
                for (int k = 0; k < 15; k++)
                {
                    Vector3 axis = k < 3 ? axes[k] : k < 6 ? o.axes[k - 3] : Vector3.Cross(axes[(k - 6) / 3], o.axes[(k - 6) % 3]);
                    if (axis.sqrMagnitude < 1e-6f) continue;
                    axis.Normalize();
                    float ra = 0, rb = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        ra += half[i] * Math.Abs(Vector3.Dot(axes[i], axis));
                        rb += o.half[i] * Math.Abs(Vector3.Dot(o.axes[i], axis));
                    }
                    if (Math.Abs(Vector3.Dot(t, axis)) >= ra + rb) return false;
                }
                return true;
            }
        }
    }
}
