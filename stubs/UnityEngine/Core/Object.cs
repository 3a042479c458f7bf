// Stand-in for Unity's engine (UnityEngine.Object): fake null, names, Instantiate, Destroy, Find; a plain working replacement so the game's code runs; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Simulation;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        internal bool destroyed;
        internal bool IsDestroyed { get { return destroyed; } }

        public virtual string name { get { return objName; } set { objName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && destroyed;
        }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }

        /// <summary>
        /// Non-GameObject objects are copied member by member here, so arrays and other reference
        /// fields are shared with the original; Unity's Instantiate copies the serialized data
        /// instead.
        /// </summary>
        internal virtual Object CloneAsset()
        {
            var c = (Object)MemberwiseClone();
            c.destroyed = false;
            return c;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            Runtime.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (obj) Runtime.DestroyNow(obj); }
        /// <summary>
        /// For a child object this stub marks its root; Unity expects a root GameObject or a
        /// component on one and logs a warning otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.dontDestroy = true;
        }

        // ---- Find ----
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Runtime.FindLive(type)) return o;
            return null;
        }
        public static Object[] FindObjectsOfType(Type type) { return Runtime.FindLive(type).ToArray(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var l = Runtime.FindLive(typeof(T));
            var a = new T[l.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)l[i];
            return a;
        }
    }

    // Deep copy of objects for Instantiate: whole hierarchy, components and their serialized fields,
    // with references inside the copied hierarchy remapped to the copies.
    internal static class Cloner
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                var c = original.CloneAsset();
                c.name = original.name + "(Clone)";
                return c;
            }
            var map = new Dictionary<Object, Object>();
            Runtime.BeginDefer();
            GameObject root;
            try
            {
                root = CloneTree(srcRoot, null, map);
                root.name = srcRoot.name + "(Clone)";
                foreach (var kv in map)
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
                if (pos.HasValue) root.transform.position = pos.Value;
                if (rot.HasValue) root.transform.rotation = rot.Value;
            }
            finally { Runtime.EndDefer(); }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveRaw(src.activeSelf);
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            if (parent != null) t.AttachRaw(parent);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).enabledRaw = b.enabledRaw;
                go.AttachComponent(nc);
                map[c] = nc;
            }
            for (int i = 0; i < st.childCount; i++) CloneTree(st.GetChild(i).gameObject, t, map);
            return go;
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && !IsCoreType(t) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == stubs;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    if (!engine && (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            bool engine = src.GetType().Assembly == stubs;
            foreach (var f in Fields(src.GetType()))
                if (TryCopy(f.GetValue(src), f.FieldType, f.DeclaringType.Assembly == stubs, map, 0, out var v)) f.SetValue(dst, v);
        }

        // Returns false when the field is not copied (the fresh instance keeps its own value).
        static bool TryCopy(object v, Type declared, bool engine, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (typeof(Delegate).IsAssignableFrom(declared)) return false;
            if (v == null) return true;
            if (v is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            var t = v.GetType();
            if (t.IsValueType || v is string) return true;
            if (v is AnimationCurve curve) { result = new AnimationCurve(curve.keys); return true; }
            if (depth > 8) return false;
            // Arrays of arrays and lists of lists are copied element by element here, though
            // Unity's serializer does not store nested collections, so Unity's clone would not
            // carry them over.
            if (v is Array arr)
            {
                var et = t.GetElementType();
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (TryCopy(arr.GetValue(i), et, engine, map, depth + 1, out var e)) na.SetValue(e, i);
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v)
                    nl.Add(TryCopy(item, et, engine, map, depth + 1, out var e) ? e : null);
                result = nl;
                return true;
            }
            // A derived instance keeps its runtime type in the copy here, whereas Unity's
            // serializer stores such a field as its declared type.
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = Activator.CreateInstance(t);
                CopyFields(v, n, map);
                result = n;
                return true;
            }
            if (v is IEnumerable) return false;   // dictionaries, sets...: the copy keeps its own
            return engine;                         // engine-side plain references are shared
        }
    }
}
