// Stand-in for Unity's engine (UnityEngine.GameObject): components, activation, tags, layers, Find; a plain working replacement so the game's code runs; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Simulation;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;        // built by a prefab builder: not in the scene
        internal bool pendingAwake;   // created while awakening is deferred (scene build, Instantiate)
        internal bool dontDestroy;
        bool selfActive = true;
        Transform tr;
        int objLayer;
        string objTag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Runtime.Register(this);
            tr = new Transform();
            AttachComponent(tr);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored as the layer in this stub; Unity accepts only layers 0 to 31 and logs
        /// an error otherwise.
        /// </summary>
        public int layer { get { return objLayer; } set { objLayer = value; } }
        /// <summary>
        /// Any string becomes the tag and null becomes Untagged in this stub; Unity throws when the
        /// tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return objTag; } set { objTag = value ?? "Untagged"; } }
        /// <summary>
        /// Only string equality is checked here; Unity reports an error for a tag that is not
        /// defined.
        /// </summary>
        public bool CompareTag(string tag) { return objTag == tag; }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy
        {
            get { return selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }
        internal bool IsLive { get { return !destroyed && !isAsset; } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            bool now = activeInHierarchy;
            if (was == now || isAsset) return;
            if (now) BecameActive(); else BecameInactive();
        }
        internal void SetActiveRaw(bool value) { selfActive = value; }

        internal void BecameActive()
        {
            if (destroyed || !activeInHierarchy) return;
            if (!pendingAwake) AwakeComponents();
            var t = tr;
            for (int i = 0; i < t.children.Count; i++)
            {
                var c = t.children[i].gameObject;
                if (c.selfActive) c.BecameActive();
            }
        }
        internal void BecameInactive()
        {
            foreach (var c in components.ToArray()) c.Deactivated();
            Runtime.StopCoroutinesOf(this);
            var t = tr;
            for (int i = 0; i < t.children.Count; i++)
            {
                var c = t.children[i].gameObject;
                if (c.selfActive) c.BecameInactive();
            }
        }
        internal void AwakeComponents()
        {
            foreach (var c in components.ToArray())
            {
                if (destroyed || !activeInHierarchy) return;
                c.Activated();
            }
        }

        // ---- components ----
        internal void AttachComponent(Component c)
        {
            c.go = this;
            components.Add(c);
            if (IsLive) Runtime.RegisterComponent(c);
        }
        /// <summary>
        /// RequireComponent attributes are ignored here, so no required components are added
        /// alongside; Unity adds them as well.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (IsLive && !pendingAwake && activeInHierarchy) c.Activated();
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (var c in components) if (!c.destroyed && c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components) if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var ch in tr.children)
            {
                var r = ch.gameObject.GetComponentInChildren<T>(includeInactive);
                if (r != null) return r;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            CollectInChildren(l, includeInactive);
            return l.ToArray();
        }
        void CollectInChildren<T>(List<T> l, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components) if (!c.destroyed && c is T t) l.Add(t);
            foreach (var ch in tr.children) ch.gameObject.CollectInChildren(l, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parent)
            {
                var r = t.gameObject.GetComponent<T>();
                if (r != null) return r;
            }
            return default(T);
        }

        // ---- Unity 4 shortcuts ----
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            if (!destroyed && activeInHierarchy)
                foreach (var c in components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && Messages.Send(c, methodName, value, true)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            int slash = name.IndexOf('/');
            string first = slash < 0 ? name : name.Substring(0, slash);
            if (first.Length == 0) { name = name.Substring(1); return Find(name); }
            foreach (var go in Runtime.SceneObjects)
            {
                if (go.name != first || !go.activeInHierarchy) continue;
                if (slash < 0) return go;
                var t = go.transform.Find(name.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// An undefined tag simply finds nothing and gives null in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Runtime.SceneObjects) if (go.objTag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
