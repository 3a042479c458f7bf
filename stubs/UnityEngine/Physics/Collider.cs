// Stand-in for Unity's engine (UnityEngine.Collider, BoxCollider, SphereCollider, Collider2D, BoxCollider2D): a plain working replacement so the game's code runs; not Unity's code.
namespace UnityEngine
{
    // A collider's shape in world space: a sphere (c, r) or an oriented box (c, axes ax/ay/az, half sizes h).
    internal struct Shape
    {
        public bool sphere;
        public Vector3 c, ax, ay, az, h;
        public float r;

        public Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }
        public float Half(int i) { return i == 0 ? h.x : i == 1 ? h.y : h.z; }

        public static Shape Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = t.lossyScale;
            Quaternion q = t.rotation;
            return new Shape
            {
                c = t.position + q * Vector3.Scale(center, s),
                ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward,
                h = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f
            };
        }

        public Bounds bounds
        {
            get
            {
                if (sphere) return new Bounds(c, Vector3.one * (2f * r));
                Vector3 e = new Vector3(
                    Mathf.Abs(ax.x) * h.x + Mathf.Abs(ay.x) * h.y + Mathf.Abs(az.x) * h.z,
                    Mathf.Abs(ax.y) * h.x + Mathf.Abs(ay.y) * h.y + Mathf.Abs(az.y) * h.z,
                    Mathf.Abs(ax.z) * h.x + Mathf.Abs(ay.z) * h.y + Mathf.Abs(az.z) * h.z);
                return new Bounds(c, e * 2f);
            }
        }
    }

    public class Collider : Component
    {
        bool on = true;

        public bool enabled { get { return on; } set { on = value; } }
        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb) return rb;
                }
                return null;
            }
        }

        /// <summary>
        /// These bounds come from the shape even when the collider is disabled or its object is
        /// inactive; Unity gives an empty box in those cases.
        /// </summary>
        public Bounds bounds { get { return GetShape().bounds; } }

        internal bool Live { get { return on && IsRunning; } }

        internal virtual Shape GetShape() { return Shape.Box(transform, Vector3.zero, Vector3.one); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float t;
            if (!Live || !Physics.Intersect(GetShape(), ray, out t) || t > distance) return false;
            hitInfo = new RaycastHit(this, ray.GetPoint(t), t);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Shape GetShape() { return Shape.Box(transform, center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Shape GetShape()
        {
            Vector3 s = transform.lossyScale;
            return new Shape
            {
                sphere = true,
                c = transform.TransformPoint(center),
                r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)))
            };
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds { get { return Shape.Box(transform, center, size).bounds; } }
    }
}
