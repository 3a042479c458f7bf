// Stand-in for Unity's engine loop (UnityEngine.Simulation.Runtime, used by host/ and tests/): frames, messages, coroutines, invokes, scenes and prefabs; a plain working replacement; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Messages by name: the most-derived method with that name (public or private), 0 or 1 parameters.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), (MethodInfo m0, MethodInfo m1)> cache = new Dictionary<(Type, string), (MethodInfo, MethodInfo)>();

        static (MethodInfo m0, MethodInfo m1) Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var r)) return r;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) r.m0 = r.m0 ?? m;
                    else if (ps.Length == 1 && !ps[0].ParameterType.IsByRef) r.m1 = r.m1 ?? m;
                }
                if (r.m0 != null || r.m1 != null) break;
            }
            cache[(type, name)] = r;
            return r;
        }

        internal static bool Has(Component c, string name) { var f = Find(c.GetType(), name); return f.m0 != null || f.m1 != null; }

        // Calls the message; returns true if the component has such a method.
        internal static bool Send(Component c, string name, object arg, bool startRoutine = true)
        {
            var f = Find(c.GetType(), name);
            var m = arg != null ? f.m1 ?? f.m0 : f.m0 ?? f.m1;
            if (m == null) return false;
            var result = Invoke(c, m, arg);
            if (startRoutine && result is IEnumerator e && c is MonoBehaviour mb) Simulation.Runtime.StartCoroutine(mb, e, name);
            return true;
        }

        // Calls the message and returns what it returned (StartCoroutine by name).
        internal static object Call(Component c, string name, object arg)
        {
            var f = Find(c.GetType(), name);
            var m = arg != null ? f.m1 ?? f.m0 : f.m0 ?? f.m1;
            return m == null ? null : Invoke(c, m, arg);
        }

        internal static bool CallNoArgs(Component c, string name)
        {
            var m = Find(c.GetType(), name).m0;
            if (m == null) return false;
            Invoke(c, m, null);
            return true;
        }

        static object Invoke(Component c, MethodInfo m, object arg)
        {
            object[] args = null;
            var ps = m.GetParameters();
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                else if (!pt.IsInstanceOfType(arg) && arg is IConvertible && (pt.IsPrimitive || pt.IsEnum || pt == typeof(string)))
                {
                    try { arg = pt.IsEnum ? Enum.ToObject(pt, arg) : Convert.ChangeType(arg, pt); } catch (Exception) { }
                }
                args = new[] { arg };
            }
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogError("Failed to call function " + m.Name + " of class " + c.GetType().Name + ": " + e.Message); }
            return null;
        }
    }
}

namespace UnityEngine.Simulation
{
    public static class Runtime
    {
        /// <summary>
        /// Every Step counts as exactly this many unscaled seconds, so time, deltaTime and
        /// realtimeSinceStartup follow the number of steps, not the wall clock, unlike Unity's
        /// player, whose frame lengths vary.
        /// </summary>
        public const float FrameTime = 0.02f;
        public static string ResourcesFolder = FindResourcesFolder();
        public static string DataFolder = Path.Combine(Path.GetTempPath(), "SelbevelDoo-PersistentData");
        public static event Action BeforeUpdate;

        class Invocation { public MonoBehaviour owner; public string name; public double at; public float rate; public bool cancelled; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> comps = new List<Component>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static int deferDepth, prefabDepth;
        static bool inEndOfFrame;
        static string pendingLevel;
        static double fixedAccum;
        internal static string loadedLevelName = "";
        internal static int loadedLevel;

        static string FindResourcesFolder()
        {
            for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
            {
                var p = Path.Combine(d.FullName, "Assets", "Resources");
                if (Directory.Exists(p)) return p;
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
        }

        // ---- registration ----
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
            if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
        }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; assets.Remove(path); }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

        internal static void Register(GameObject go)
        {
            if (prefabDepth > 0) { go.isAsset = true; return; }
            objects.Add(go);
            if (deferDepth > 0) { go.pendingAwake = true; pending.Add(go); }
        }
        internal static void RegisterComponent(Component c) { comps.Add(c); }

        // Awakening waits until the outermost build or Instantiate is done; then only the objects
        // made since its BeginDefer wake, so an Instantiate inside an Awake does not wake the rest
        // of a scene that is still waking, as in Unity.
        static readonly Stack<int> deferStarts = new Stack<int>();
        internal static void BeginDefer() { deferDepth++; deferStarts.Push(pending.Count); }
        internal static void EndDefer()
        {
            int start = deferStarts.Pop();
            if (--deferDepth > 0) return;
            var mine = pending.GetRange(start, pending.Count - start);
            pending.RemoveRange(start, mine.Count);
            foreach (var go in mine)
            {
                go.pendingAwake = false;
                if (!go.destroyed && go.activeInHierarchy) go.AwakeComponents();
            }
        }

        // ---- lookups ----
        internal static List<Object> FindLive(Type type)
        {
            var l = new List<Object>();
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (var go in objects) if (!go.destroyed && go.activeInHierarchy) l.Add(go);
            }
            else foreach (var c in comps)
                    if (!c.destroyed && type.IsInstanceOfType(c) && c.go.activeInHierarchy) l.Add(c);
            return l;
        }
        static IEnumerable<Component> Running() { foreach (var c in comps.ToArray()) if (c.IsRunning) yield return c; }

        // ---- destroying ----
        internal static void ScheduleDestroy(Object o, float delay) { destroys.Add(new KeyValuePair<Object, double>(o, Time.timeD + delay)); }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g) DestroyObject(g);
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c.go != null && c.go.IsLive)
                {
                    c.Deactivated();
                    if (c.awoken) Messages.Send(c, "OnDestroy", null, false);
                }
                c.destroyed = true;
                c.go?.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyObject(GameObject g)
        {
            bool live = g.IsLive;
            if (live && g.activeInHierarchy) g.BecameInactive();
            var all = new List<GameObject>();
            Collect(g, all);
            if (live)
                foreach (var go in all)
                    foreach (var c in go.components.ToArray())
                        if (c.awoken && !c.destroyed) Messages.Send(c, "OnDestroy", null, false);
            foreach (var go in all)
            {
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            g.transform.AttachRaw(null);
        }
        static void Collect(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (var t in g.transform.children) Collect(t.gameObject, into);
        }

        static void RunDestroys()
        {
            var due = new List<Object>();
            for (int i = 0; i < destroys.Count; i++)
                if (destroys[i].Value <= Time.timeD + 1e-6) { due.Add(destroys[i].Key); destroys.RemoveAt(i--); }
            foreach (var o in due) DestroyNow(o);
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            comps.RemoveAll(c => c.destroyed);
            routines.RemoveAll(r => r.done);
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || owner.go == null || !owner.go.IsLive || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.go?.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.done) { c.done = true; return; }
            var y = c.routine.Current;
            c.afterFrame = Time.frameCount;
            c.untilTime = -1; c.endOfFrame = -1; c.op = null; c.inner = null;
            if (y is WaitForSeconds w) c.untilTime = Time.timeD + w.seconds;
            else if (y is WaitForEndOfFrame) c.endOfFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            else if (y is AsyncOperation op) c.op = op;
            else if (y is Coroutine inner) c.inner = inner;
        }

        static bool OwnerGone(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; return true; }
            return false;
        }

        static void RunCoroutines()
        {
            foreach (var c in routines.ToArray())
            {
                if (c.done || OwnerGone(c) || c.endOfFrame >= 0 || c.afterFrame >= Time.frameCount) continue;
                if (c.untilTime >= 0 && Time.timeD + 1e-6 < c.untilTime) continue;
                if (c.op != null && !c.op.done) continue;
                if (c.inner != null && !c.inner.done) continue;
                Advance(c);
            }
        }

        static void RunEndOfFrame()
        {
            inEndOfFrame = true;
            foreach (var c in routines.ToArray())
            {
                if (c.done || c.endOfFrame < 0 || c.endOfFrame > Time.frameCount || OwnerGone(c)) continue;
                c.endOfFrame = -1;
                Advance(c);
            }
            inEndOfFrame = false;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in routines) if (c.owner == owner && which(c)) c.done = true;
        }
        internal static void StopCoroutinesOf(GameObject go)
        {
            foreach (var c in routines) if (c.owner.go == go) c.done = true;
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, name = name, at = Time.timeD + time, rate = rate });
        }
        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (var i in invokes) if (i.owner == owner && (name == null || i.name == name)) i.cancelled = true;
        }
        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (var i in invokes) if (!i.cancelled && i.owner == owner && (name == null || i.name == name)) return true;
            return false;
        }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.cancelled) continue;
                if (i.owner.destroyed) { i.cancelled = true; continue; }
                if (Time.timeD + 1e-6 < i.at) continue;
                if (i.rate < 0) i.cancelled = true; else i.at += i.rate;
                if (!Messages.CallNoArgs(i.owner, i.name))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }

        // ---- scenes ----
        internal static void RequestLoad(string name) { pendingLevel = name; }
        internal static AsyncOperation RequestLoadAsync(string name)
        {
            var op = new AsyncOperation { readyFrame = Time.frameCount + 1 };
            op.activate = () => LoadScene(name);
            asyncOps.Add(op);
            return op;
        }

        static void RunLoads()
        {
            foreach (var op in asyncOps.ToArray())
            {
                if (Time.frameCount < op.readyFrame) continue;
                op.prog = 0.9f;
                if (!op.allowSceneActivation) continue;
                asyncOps.Remove(op);
                op.activate();
                op.prog = 1f;
                op.done = true;
            }
            if (pendingLevel != null) { var n = pendingLevel; pendingLevel = null; LoadScene(n); }
        }

        static void LoadScene(string name)
        {
            if (name == null || !scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            Compact();
            bool first = loadedLevelName == "";   // as in Unity, the first scene gets no OnLevelWasLoaded
            loadedLevelName = name;
            loadedLevel = sceneOrder.IndexOf(name);
            Time.levelLoadTime = Time.timeD;
            BeginDefer();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { EndDefer(); }
            if (!first) foreach (var c in Running()) Messages.Send(c, "OnLevelWasLoaded", loadedLevel);
        }

        // ---- prefabs and assets ----
        internal static bool HasPrefab(string path) { return prefabs.ContainsKey(path); }
        internal static GameObject LoadPrefab(string path)
        {
            if (assets.TryGetValue(path, out var a) && a && a is GameObject g) return g;
            if (!prefabs.TryGetValue(path, out var build)) return null;
            prefabDepth++;
            GameObject go;
            try { go = build(); }
            finally { prefabDepth--; }
            assets[path] = go;
            return go;
        }
        internal static Object CachedAsset(string key) { return assets.TryGetValue(key, out var a) && a ? a : null; }
        internal static void CacheAsset(string key, Object o) { assets[key] = o; }
        // Builds an asset object (not in the scene) for a component placeholder.
        internal static GameObject NewAssetObject(string name)
        {
            prefabDepth++;
            try { return new GameObject(name); }
            finally { prefabDepth--; }
        }

        // ---- the frame ----
        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledTime += FrameTime;
            float dt = FrameTime * Time.timeScale;
            Time.timeD += dt;
            Time.deltaTime = dt;
            RunLoads();
            RunStarts();
            fixedAccum += dt;
            // Fixed steps here are not limited per frame: a large timeScale runs as many
            // FixedUpdates as the accumulated time allows, while Unity caps one frame's simulated
            // time with Time.maximumDeltaTime.
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var c in Running()) if (c.started) Messages.Send(c, "FixedUpdate", null);
                foreach (var c in Running()) c.EngineFixedUpdate(Time.fixedDeltaTime);
                Physics.EngineStep(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            BeforeUpdate?.Invoke();
            RunStarts();
            foreach (var c in Running()) if (c.started) Messages.Send(c, "Update", null);
            foreach (var c in Running()) c.EngineUpdate(dt);
            RunInvokes();
            RunCoroutines();
            foreach (var c in Running()) if (c.started) Messages.Send(c, "LateUpdate", null);
            RunDestroys();
            RunEndOfFrame();
            RunDestroys();
            Input.EndFrame();
            Compact();
        }

        static void RunStarts()
        {
            foreach (var c in Running())
            {
                if (c.started || !c.awoken || !c.IsRunning) continue;
                c.started = true;
                Messages.Send(c, "Start", null);
            }
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        public static void Quit() { foreach (var c in Running()) Messages.Send(c, "OnApplicationQuit", null, false); }
        public static void Pause(bool paused) { foreach (var c in Running()) Messages.Send(c, "OnApplicationPause", paused, false); }

        public static void Reset()
        {
            foreach (var go in objects) { foreach (var c in go.components) c.destroyed = true; go.destroyed = true; }
            objects.Clear(); comps.Clear(); pending.Clear(); deferStarts.Clear(); routines.Clear(); invokes.Clear();
            destroys.Clear(); asyncOps.Clear(); assets.Clear();
            deferDepth = 0; prefabDepth = 0; inEndOfFrame = false; pendingLevel = null; fixedAccum = 0;
            loadedLevelName = ""; loadedLevel = 0;
            Time.ResetClock();
            // Each Reset reseeds Random with the same value, so runs repeat exactly; Unity seeds
            // its generator differently at each start.
            Random.seed = 12345;
            Input.ResetState();
        }
    }
}
