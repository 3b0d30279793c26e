// Stand-in for the Unity engine (UnityEngine): colliders, ray and sphere queries, triggers and the
// character controller. Every collider is an axis-aligned box taken from its transform; there are no
// rigid-body dynamics. Each fixed step, trigger pairs that start or stop overlapping get OnTriggerEnter/Exit.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size => extents * 2;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tmin = 0, tmax = float.MaxValue;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = min[i], hi = max[i];
                if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// Unlike Unity, which gives the hit rigidbody's transform when there is a rigidbody, this
        /// is always the collider's own transform, and rigidbody looks only on the collider's own
        /// object.
        /// </summary>
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody rigidbody => collider ? collider.GetComponent<Rigidbody>() : null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Only "Default" and "Ignore Raycast" are known here; other built-in layers such as
        /// "Water" give -1 in this stub, unlike Unity.
        /// </summary>
        public static int NameToLayer(string name) => name == "Default" ? 0 : name == "Ignore Raycast" ? 2 : -1;
        public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l));
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// Every collider is treated as the axis-aligned box of LocalSize under the transform's
        /// absolute scale, with rotation ignored, unlike Unity, which uses the real shape; this
        /// holds for sphere, capsule and mesh colliders too, and a MeshCollider is a unit box.
        /// </summary>
        internal virtual Vector3 LocalSize => Vector3.one;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(LocalCenter), Vector3.Scale(LocalSize, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
            }
        }
        public Vector3 ClosestPoint(Vector3 p) => bounds.ClosestPoint(p);
        public Vector3 ClosestPointOnBounds(Vector3 p) => bounds.ClosestPoint(p);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isPrefab;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize => size;
        internal override Vector3 LocalCenter => center;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalSize => Vector3.one * radius * 2;
        internal override Vector3 LocalCenter => center;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 LocalSize => new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2);
        internal override Vector3 LocalCenter => center;
    }

    public class MeshCollider : Collider { }

    /// <summary>
    /// The stub runs no dynamics, so velocity and gravity move nothing here, unlike Unity.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center = new Vector3(0, 1, 0);
        public float radius = 0.5f;
        public float height = 2f;
        public float stepOffset = 0.3f;
        public float slopeLimit = 45f;
        public float skinWidth = 0.08f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        internal override Vector3 LocalSize => new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2);
        internal override Vector3 LocalCenter => center;

        /// <summary>Moves by the motion given, stopped by a wall ahead; the controller stands on the first collider below its feet.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Bounds b = bounds;
            // A wall stops the side motion: the controller's side stays a skin away from it.
            Vector3 side = new Vector3(motion.x, 0, motion.z);
            // Unlike Unity's controller, which slides along walls and can return Sides or Above,
            // this stub casts one ray from the body's center, only shortens motion along that ray,
            // and returns None or Below.
            if (side.sqrMagnitude > 0 && Physics.Raycast(new Ray(b.center, side), out RaycastHit wall, side.magnitude + radius + skinWidth, ~0, this))
                motion -= side.normalized * (side.magnitude - Mathf.Max(0, wall.distance - radius - skinWidth));
            Vector3 target = start + motion;
            float footOffset = b.min.y - start.y;
            isGrounded = false;
            CollisionFlags flags = CollisionFlags.None;
            float probeFrom = b.center.y - start.y;
            if (Physics.Raycast(new Ray(new Vector3(target.x, target.y + probeFrom, target.z), Vector3.down), out RaycastHit hit, probeFrom - footOffset + skinWidth + stepOffset, ~0, this))
            {
                float ground = hit.point.y - footOffset;
                if (target.y <= ground + skinWidth) { target.y = ground; isGrounded = true; flags = CollisionFlags.Below; }
            }
            transform.position = target;
            velocity = Time.deltaTime > 0 ? (target - start) / Time.deltaTime : Vector3.zero;
            return flags;
        }

        /// <summary>Moves at the speed given (per second) along the ground, with gravity.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime + Vector3.down * 9.81f * Time.deltaTime);
            return isGrounded;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> All() => Engine.SceneObjects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray, out hit, maxDistance, layerMask, null);
        /// <summary>
        /// The QueryTriggerInteraction argument is ignored and triggers are always skipped, whereas
        /// Unity's Collide lets the ray hit triggers.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction q) => Raycast(ray, out hit, maxDistance, layerMask, null);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Raycast(new Ray(origin, direction), out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(new Ray(origin, direction), out hit);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance);

        internal static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask, Collider ignore)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in All())
            {
                // Triggers are never hit in this stub; Unity hits them by default.
                if (c.isTrigger || c == ignore || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (!b.IntersectRay(ray, out float d) || d > best) continue;
                if (d == 0 && b.Contains(ray.origin)) continue;
                best = d; found = true;
                Vector3 p = ray.GetPoint(d);
                hit = new RaycastHit { point = p, distance = d, collider = c, normal = Normal(b, p) };
            }
            return found;
        }

        static Vector3 Normal(Bounds b, Vector3 p)
        {
            Vector3 local = p - b.center, n = Vector3.zero;
            float bestAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                float e = b.extents[i] > 0 ? Mathf.Abs(local[i]) / b.extents[i] : 1;
                if (e > bestAxis) { bestAxis = e; n = Vector3.zero; n[i] = Mathf.Sign(local[i]); }
            }
            return n;
        }

        /// <summary>
        /// No layer mask is applied here, so colliders on the Ignore Raycast layer are hit,
        /// although Unity's default mask leaves them out.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) =>
            All().Where(c => !c.isTrigger).Select(c => (c, ok: c.bounds.IntersectRay(ray, out float d), d)).Where(x => x.ok && x.d <= maxDistance)
                 .OrderBy(x => x.d).Select(x => new RaycastHit { collider = x.c, distance = x.d, point = ray.GetPoint(x.d), normal = Normal(x.c.bounds, ray.GetPoint(x.d)) }).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        public static bool CheckSphere(Vector3 position, float radius) => OverlapSphere(position, radius).Any(c => !c.isTrigger);
        public static bool Linecast(Vector3 start, Vector3 end) => Raycast(new Ray(start, end - start), out _, (end - start).magnitude);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) => Raycast(new Ray(start, end - start), out hit, (end - start).magnitude);

        internal static void Triggers()
        {
            var live = All().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Unlike Unity, no Rigidbody or CharacterController is needed for a trigger
                    // pair to get messages.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.transform.root == b.transform.root && a.gameObject == b.gameObject) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(Key(a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Send(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Send(pair, "OnTriggerExit");
            touching = now;
        }

        static (Collider, Collider) Key(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        static void Send((Collider a, Collider b) pair, string message)
        {
            if (pair.a && pair.b) { Deliver(pair.a, pair.b, message); Deliver(pair.b, pair.a, message); }
            else if (message == "OnTriggerExit") { if (pair.a) Deliver(pair.a, pair.b, message); if (pair.b) Deliver(pair.b, pair.a, message); }
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            if (!self.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
                if (mb.enabledFlag && !mb.destroyed) Engine.Call(mb, message, other);
        }

        internal static void Unregister(Collider c)
        {
            foreach (var pair in touching.Where(p => p.Item1 == c || p.Item2 == c).ToList())
            {
                touching.Remove(pair);
                Collider other = pair.Item1 == c ? pair.Item2 : pair.Item1;
                if (other) Deliver(other, c, "OnTriggerExit");
            }
        }

        internal static void Reset() => touching = new HashSet<(Collider, Collider)>();
    }
}
