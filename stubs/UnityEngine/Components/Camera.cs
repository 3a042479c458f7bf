// Stand-in for Unity's engine (UnityEngine.Camera): projects between world, viewport and screen from the camera's transform, field of view or orthographic size and the screen size; draws nothing; a plain working replacement so the game's code runs; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }

        public float fieldOfView { get; set; } = 60f;   // vertical, degrees
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;   // half the view height, world units
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);   // normalized viewport
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        float aspectSet = -1f;
        public float aspect
        {
            get { var p = pixelRect; return aspectSet > 0f ? aspectSet : p.height > 0f ? p.width / p.height : 1f; }
            set { aspectSet = value; }
        }

        // The target is the screen, or the target texture while one is set.
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                var r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in Live()) if (c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        static List<Camera> Live()
        {
            all.RemoveAll(c => c.IsDestroyed);
            var l = new List<Camera>();
            foreach (var c in all) if (c.IsRunning) l.Add(c);
            return l;
        }

        public void Render() { }

        // Half the view's width and height, in world units, at distance z along the camera's forward.
        internal void HalfExtents(float z, out float halfWidth, out float halfHeight)
        {
            halfHeight = orthographic ? orthographicSize : z * MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f);
            halfWidth = halfHeight * aspect;
        }

        // Viewport: (0,0) bottom-left to (1,1) top-right; z = distance along the camera's forward.
        internal Vector3 ToLocal(Vector3 position) { return Quaternion.Inverse(transform.rotation) * (position - transform.position); }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var l = ToLocal(position);
            HalfExtents(l.z, out float hw, out float hh);
            return new Vector3(0.5f + 0.5f * l.x / hw, 0.5f + 0.5f * l.y / hh, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            HalfExtents(position.z, out float hw, out float hh);
            var l = new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        // From the near plane, away from the camera (straight along its forward when orthographic).
        public Ray ViewportPointToRay(Vector3 position)
        {
            var origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var dir = orthographic ? transform.rotation * new Vector3(0f, 0f, 1f) : (origin - transform.position).normalized;
            return new Ray(origin, dir);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
