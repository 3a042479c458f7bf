// Stand-in for Unity's engine (UnityEngine.Renderer and its kinds, Projector, Material, Gradient): store what is set; visibility is computed against Camera.main; a plain working replacement so the game's code runs; not Unity's code.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Renderers whose materials are already their own copies (a clone starts without them, as in Unity).
        static readonly ConditionalWeakTable<Renderer, object> ownCopies = new ConditionalWeakTable<Renderer, object>();
        Material[] mats = new Material[0];
        bool wasVisible;
        void Awake() { wasVisible = false; }   // a clone reports its own visibility

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length > 0) mats[0] = value; else mats = new[] { value }; }
        }

        // Reading material(s) gives this renderer its own copies first, as Unity does.
        public Material material
        {
            get { MakeOwn(); return mats[0]; }
            set { sharedMaterial = value; ownCopies.AddOrUpdate(this, null); }
        }
        public Material[] materials
        {
            get { MakeOwn(); return (Material[])mats.Clone(); }
            set { mats = (Material[])value.Clone(); ownCopies.AddOrUpdate(this, null); }
        }
        void MakeOwn()
        {
            if (mats.Length == 0) mats = new[] { new Material() };
            if (ownCopies.TryGetValue(this, out _)) return;
            for (int i = 0; i < mats.Length; i++)
                if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
            ownCopies.AddOrUpdate(this, null);
        }

        // World bounds: a unit box scaled and placed by the transform.
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        // In Camera.main's view (the bounds' sphere against its frustum) while enabled on an active object.
        public bool isVisible
        {
            get
            {
                var cam = Camera.main;
                if (!enabled || gameObject == null || !gameObject.activeInHierarchy || cam == null) return false;
                var b = bounds;
                float r = b.extents.magnitude;
                var l = cam.ToLocal(b.center);
                if (l.z + r < cam.nearClipPlane || l.z - r > cam.farClipPlane) return false;
                cam.HalfExtents(Math.Max(l.z, cam.nearClipPlane), out float hw, out float hh);
                return Math.Abs(l.x) <= hw + r && Math.Abs(l.y) <= hh + r;
            }
        }

        // Sends OnBecameVisible / OnBecameInvisible when visibility changes, as Unity does.
        internal override void EngineUpdate(float dt)
        {
            bool v = isVisible;
            if (v == wasVisible) return;
            wasVisible = v;
            gameObject.SendMessage(v ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        public List<Vector3> positions = new List<Vector3>();

        public void SetVertexCount(int count)
        {
            while (positions.Count < count) positions.Add(Vector3.zero);
            if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Projector : Behaviour { }

    public class Gradient
    {
        public Gradient() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }
        internal override Object CloneAsset() { return new Material(this); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { floats.TryGetValue(name, out var v); return v; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        // A colour never set reads as white, the usual default of a material's colour.
        public Color GetColor(string name) { return colors.TryGetValue(name, out var v) ? v : new Color(1f, 1f, 1f, 1f); }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
    }
}
