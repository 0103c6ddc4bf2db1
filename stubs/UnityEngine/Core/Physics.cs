// Stand-in for UnityEngine (Unity engine): Rigidbody, colliders, collisions, Physics queries and LayerMask (no simulation).
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }
    public enum RigidbodyInterpolation { None, Interpolate }
    public enum QueryTriggerInteraction { UseGlobal, Collide = 2 }

    public class Rigidbody : Component
    {
        Vector3 angular;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get => angular; set => angular = Vector3.ClampMagnitude(value, maxAngularVelocity); }
        public float mass { get; set; } = 1;
        public float maxAngularVelocity { get; set; } = 7;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyInterpolation interpolation { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        Vector3 Change(Vector3 f, ForceMode mode) =>
            mode == ForceMode.Force ? f * Time.fixedDeltaTime / mass
            : mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime
            : mode == ForceMode.Impulse ? f / mass : f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += Change(force, mode);
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            explosionPosition.y -= upwardsModifier;
            var d = position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float scale = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
            AddForce((dist > 0 ? d / dist : Vector3.up) * explosionForce * scale, mode);
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }
        public Bounds bounds => WorldBounds();
        internal virtual bool LocalBounds(out Vector3 center, out Vector3 size) { center = size = Vector3.zero; return false; }

        internal virtual Bounds WorldBounds()
        {
            if (!LocalBounds(out var center, out var size)) return new Bounds(transform.position, Vector3.zero);
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                var p = transform.TransformPoint(corner);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) / 2, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override bool LocalBounds(out Vector3 c, out Vector3 s) { c = center; s = size; return true; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds WorldBounds()
        {
            var ls = transform.lossyScale;
            float k = Mathf.Max(Mathf.Abs(ls.x), Mathf.Max(Mathf.Abs(ls.y), Mathf.Abs(ls.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2 * k);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public int direction { get; set; } = 1;
        internal override bool LocalBounds(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * radius * 2;
            s[direction] = Mathf.Max(height, radius * 2);
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override bool LocalBounds(out Vector3 c, out Vector3 s)
        {
            c = s = Vector3.zero;
            if (sharedMesh == null) return false;
            var b = sharedMesh.bounds;
            c = b.center;
            s = b.size;
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public Vector3 relativeVelocity { get; internal set; }
        public Vector3 impulse { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "InGameEditor", "Ball" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        // True when the line enters the bounds of a collider on a layer of the mask (triggers too); as in Unity,
        // a collider that holds the start is not hit.
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            GameObject.AllLive.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                .SelectMany(g => g.GetComponents<Collider>()).Any(c => Enters(c.bounds, start, end));

        static bool Enters(Bounds b, Vector3 start, Vector3 end)
        {
            if (b.Contains(start)) return false;
            float near = 0, far = 1;
            for (int i = 0; i < 3; i++)
            {
                float d = end[i] - start[i], t0 = (b.min[i] - start[i]) / d, t1 = (b.max[i] - start[i]) / d;
                if (d == 0 && (start[i] < b.min[i] || start[i] > b.max[i])) return false;
                if (d == 0) continue;
                near = Mathf.Max(near, Mathf.Min(t0, t1));
                far = Mathf.Min(far, Mathf.Max(t0, t1));
            }
            return near <= far;
        }
        /// <summary>
        /// Always returns false with an empty hit, whatever lies on the line, unlike Unity, which
        /// reports the first collider hit.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            return false;
        }
        /// <summary>
        /// Always returns false with an empty hit; Unity casts the ray against colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            return false;
        }

        /// <summary>
        /// Sends one trigger or collision enter message to each side, and also to the object
        /// holding a Rigidbody above it; unlike Unity, neither side needs a Rigidbody, and no Stay
        /// or Exit message ever follows.
        /// </summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponentInChildren<Collider>(true), cb = b.GetComponentInChildren<Collider>(true);
            if (ca != null && ca.isTrigger || cb != null && cb.isTrigger)
            {
                Send(a, "OnTriggerEnter", cb);
                Send(b, "OnTriggerEnter", ca);
                return;
            }
            Send(a, "OnCollisionEnter", Hit(a, b, cb));
            Send(b, "OnCollisionEnter", Hit(b, a, ca));
        }

        static void Send(GameObject g, string message, object arg)
        {
            Engine.Message(g, message, arg);
            var body = g.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != g) Engine.Message(body.gameObject, message, arg);
        }

        /// <summary>
        /// The contact normal points from the other object's position to this one's, or up if they
        /// coincide, and impulse is the relative speed along it times this body's mass (1 without a
        /// body); Unity takes both from the solver's actual contact.
        /// </summary>
        static Collision Hit(GameObject self, GameObject other, Collider theirs)
        {
            Rigidbody rs = self.GetComponentInParent<Rigidbody>(), ro = other.GetComponentInParent<Rigidbody>();
            var rel = (rs != null ? rs.velocity : Vector3.zero) - (ro != null ? ro.velocity : Vector3.zero);
            Vector3 ps = self.transform.position, po = other.transform.position;
            var normal = (ps - po).normalized;
            if (normal == Vector3.zero) normal = Vector3.up;
            var contact = new ContactPoint { normal = normal };
            return new Collision
            {
                collider = theirs, rigidbody = ro, gameObject = other, relativeVelocity = rel, contacts = new[] { contact },
                impulse = normal * Mathf.Abs(Vector3.Dot(rel, normal)) * (rs != null ? rs.mass : 1),
            };
        }
    }
}
