// Stand-in for Unity's engine (UnityEngine.Physics, RaycastHit, Collision): a plain working replacement so the game's code runs; not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        Collider c;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            c = collider; this.point = point; this.distance = distance;
        }

        public Collider collider { get { return c; } }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return c ? c.transform : null; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject { get { return rigidbody ? rigidbody.gameObject : collider ? collider.gameObject : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        const float ContactOffset = 0.01f;   // colliders this close count as touching
        const float Friction = 0.6f;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // ---- raycasts: every enabled collider on an active scene object, triggers included; a ray starting inside a collider does not hit it ----

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        // Nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit hit;
                if (c.Raycast(ray, out hit, distance)) hits.Add(hit);
            }
            // Unity gives RaycastAll hits in no defined order, but here they are sorted by
            // distance, so code that relies on this order can behave differently in Unity.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static List<Collider> LiveColliders()
        {
            var l = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) if (c.Live) l.Add(c);
            return l;
        }

        internal static bool Intersect(Shape s, Ray ray, out float t)
        {
            t = 0f;
            Vector3 o = ray.origin - s.c, d = ray.direction;
            if (s.sphere)
            {
                float b = Vector3.Dot(o, d), cc = o.sqrMagnitude - s.r * s.r, disc = b * b - cc;
                if (cc <= 0f || b > 0f || disc < 0f) return false;
                t = -b - Mathf.Sqrt(disc);
                return true;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = s.Axis(i);
                float lo = Vector3.Dot(o, axis), ld = Vector3.Dot(d, axis), h = s.Half(i);
                if (Mathf.Abs(ld) < 1E-9f) { if (Mathf.Abs(lo) > h) return false; continue; }
                float t1 = (-h - lo) / ld, t2 = (h - lo) / ld;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
            }
            if (tmin > tmax || tmin < 0f) return false;
            t = tmin;
            return true;
        }

        // ---- the fixed step: move bodies, resolve contacts, send trigger and collision messages ----

        struct Pair
        {
            public Collider a, b;
            public bool trigger;
            public override bool Equals(object o)
            {
                return o is Pair p && ((ReferenceEquals(a, p.a) && ReferenceEquals(b, p.b)) || (ReferenceEquals(a, p.b) && ReferenceEquals(b, p.a)));
            }
            public override int GetHashCode() { return a.GetHashCode() ^ b.GetHashCode(); }
        }

        static HashSet<Pair> touching = new HashSet<Pair>();

        internal static void EngineStep(float dt)
        {
            if (dt <= 0f) return;
            var bodies = new List<Rigidbody>();
            foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody)))
                if (rb.IsRunning) { bodies.Add(rb); rb.Integrate(dt); rb.touched = false; }

            List<Collider> cols = LiveColliders();
            Rigidbody[] rbs = cols.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<Pair>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (rbs[i] == null) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    if (j == i || (rbs[j] != null && j < i) || ReferenceEquals(rbs[i], rbs[j])) continue;
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = rbs[i], rb = rbs[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynA = ra.Dynamic, dynB = rb != null && rb.Dynamic;
                    // Every layer pair can touch here, because no per-layer collision settings
                    // like Unity's Physics.IgnoreLayerCollision are consulted.
                    if (!trigger && !dynA && !dynB) continue;
                    Shape sa = a.GetShape(), sb = b.GetShape();
                    Bounds ba = sa.bounds, bb = sb.bounds;
                    ba.extents += Vector3.one * ContactOffset;
                    if (!ba.Intersects(bb)) continue;
                    Vector3 n;
                    float depth = Contact(sa, sb, out n);
                    if (depth <= (trigger ? 0f : -ContactOffset)) continue;
                    if (!trigger)
                    {
                        Resolve(dynA ? ra : null, dynB ? rb : null, n, depth);
                        ra.touched = true;
                        if (rb != null) rb.touched = true;
                    }
                    now.Add(new Pair { a = a, b = b, trigger = trigger });
                }
            }
            foreach (Rigidbody body in bodies) body.UpdateSleep(dt);

            HashSet<Pair> before = touching;
            touching = now;
            foreach (Pair p in now)
                Send(p, before.Contains(p) ? (p.trigger ? "OnTriggerStay" : "OnCollisionStay") : (p.trigger ? "OnTriggerEnter" : "OnCollisionEnter"));
            // As in Unity, a pair that ends because a collider was disabled, deactivated or destroyed sends no exit.
            foreach (Pair p in before)
                if (!now.Contains(p) && p.a.Live && p.b.Live) Send(p, p.trigger ? "OnTriggerExit" : "OnCollisionExit");
        }

        static void Send(Pair p, string message)
        {
            SendTo(p.a, p.b, message, p.trigger);
            SendTo(p.b, p.a, message, p.trigger);
        }

        // To the collider's object, and to its Rigidbody's object when that is another one.
        static void SendTo(Collider self, Collider other, string message, bool trigger)
        {
            if (!self || !other) return;
            object arg = trigger ? (object)other : new Collision { collider = other, rigidbody = other.attachedRigidbody };
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // Pushes the moving bodies apart along n (pointing from b to a) and takes away the approaching speed, with plain friction.
        static void Resolve(Rigidbody a, Rigidbody b, Vector3 n, float depth)
        {
            float wa = a == null ? 0f : b == null ? 1f : 0.5f;
            float wb = 1f - wa;
            if (depth > 0f)
            {
                if (a != null) a.transform.position += n * (depth * wa);
                if (b != null) b.transform.position -= n * (depth * wb);
            }
            Vector3 rel = (a != null ? a.v : Vector3.zero) - (b != null ? b.v : Vector3.zero);
            float vn = Vector3.Dot(rel, n);
            if (vn >= 0f) return;
            Vector3 vt = rel - n * vn;
            Vector3 change = -n * vn - vt.normalized * Mathf.Min(vt.magnitude, -vn * Friction);
            if (a != null) a.v += change * wa;
            if (b != null) b.v -= change * wb;
        }

        // Penetration depth of a into b (negative: the gap between them) and the direction n to push a out of b.
        static float Contact(Shape a, Shape b, out Vector3 n)
        {
            if (a.sphere && b.sphere)
            {
                Vector3 d = a.c - b.c;
                float m = d.magnitude;
                n = m > 1E-6f ? d / m : Vector3.up;
                return a.r + b.r - m;
            }
            if (a.sphere) return SphereBox(a, b, out n);
            if (b.sphere) { float depth = SphereBox(b, a, out n); n = -n; return depth; }
            return BoxBox(a, b, out n);
        }

        static float SphereBox(Shape s, Shape box, out Vector3 n)
        {
            Vector3 d = s.c - box.c, closest = box.c;
            bool inside = true;
            int minAxis = 0;
            float minGap = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float l = Vector3.Dot(d, box.Axis(i)), h = box.Half(i);
                if (Mathf.Abs(l) > h) inside = false;
                closest += box.Axis(i) * Mathf.Clamp(l, -h, h);
                if (h - Mathf.Abs(l) < minGap) { minGap = h - Mathf.Abs(l); minAxis = i; }
            }
            if (!inside)
            {
                Vector3 diff = s.c - closest;
                float m = diff.magnitude;
                n = diff / m;
                return s.r - m;
            }
            n = box.Axis(minAxis) * Mathf.Sign(Vector3.Dot(d, box.Axis(minAxis)));
            return s.r + minGap;
        }

        // Separating axis test over the 3 + 3 face axes and the 9 edge axes; the axis of least overlap gives the normal.
        static float BoxBox(Shape a, Shape b, out Vector3 n)
        {
            Vector3 d = a.c - b.c;
            float best = float.PositiveInfinity;
            n = Vector3.up;
            for (int k = 0; k < 15; k++)
            {
                Vector3 axis = k < 3 ? a.Axis(k) : k < 6 ? b.Axis(k - 3) : Vector3.Cross(a.Axis((k - 6) / 3), b.Axis((k - 6) % 3));
                if (k >= 6)
                {
                    if (axis.sqrMagnitude < 1E-6f) continue;
                    axis = axis.normalized;
                }
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += Mathf.Abs(Vector3.Dot(a.Axis(i), axis)) * a.Half(i);
                    rb += Mathf.Abs(Vector3.Dot(b.Axis(i), axis)) * b.Half(i);
                }
                float dist = Vector3.Dot(d, axis);
                float overlap = ra + rb - Mathf.Abs(dist);
                if (overlap < best) { best = overlap; n = dist < 0f ? -axis : axis; }
            }
            return best;
        }
    }
}
