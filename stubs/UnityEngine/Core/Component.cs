// Stand-in for Unity's engine (UnityEngine.Component, Behaviour, MonoBehaviour): life cycle, coroutines, Invoke; a plain working replacement so the game's code runs; not Unity's code.
using System;
using System.Collections;
using UnityEngine.Simulation;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go?.name; } set { if (go != null) go.name = value; } }

        // Engine hooks (see the shared contract): once per frame / fixed step for live, active, enabled components.
        internal virtual void EngineUpdate(float dt) { }
        internal virtual void EngineFixedUpdate(float dt) { }

        internal bool IsRunning
        {
            get { return !destroyed && go != null && go.IsLive && go.activeInHierarchy && (!(this is Behaviour b) || b.enabledRaw); }
        }

        // Called when the object comes alive on an active GameObject: Awake once, then OnEnable.
        internal void Activated()
        {
            if (destroyed) return;
            if (!awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake", null, false);
            }
            if (this is Behaviour b) b.CheckEnabled();
        }
        internal void Deactivated()
        {
            if (this is Behaviour b && b.enableCalled)
            {
                b.enableCalled = false;
                Messages.Send(this, "OnDisable", null, false);
            }
        }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        /// <summary>
        /// Component here has no includeInactive overload of this method and no
        /// GetComponents&lt;T&gt;; Unity's Component offers both, while this stub keeps them on
        /// GameObject only.
        /// </summary>
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        public Collider collider { get { return go.collider; } }
        public Collider2D collider2D { get { return go.collider2D; } }
        public Camera camera { get { return go.camera; } }
        public Renderer renderer { get { return go.renderer; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public AudioSource audio { get { return go.audio; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledRaw = true;
        internal bool enableCalled;   // OnEnable sent and OnDisable not yet

        public bool enabled
        {
            get { return enabledRaw; }
            set
            {
                if (enabledRaw == value) return;
                enabledRaw = value;
                if (value) CheckEnabled(); else Deactivated();
            }
        }
        // Sends OnEnable when the behaviour has woken, is enabled, and its object is live and active.
        internal void CheckEnabled()
        {
            if (enableCalled || !enabledRaw || !awoken || destroyed || go == null || !go.IsLive || !go.activeInHierarchy) return;
            enableCalled = true;
            Messages.Send(this, "OnEnable", null, false);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var r = Messages.Call(this, methodName, value) as IEnumerator;
            if (r == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Runtime.StartCoroutine(this, r, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Runtime.StopCoroutines(this, c => c.routine == routine); }
        public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Runtime.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Runtime.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { Runtime.CancelInvokes(this, methodName); }
        public bool IsInvoking(string methodName) { return Runtime.IsInvoking(this, methodName); }
    }
}
