// Small helpers the scene and prefab builders share: objects, components with Unity's serialized
// defaults, colliders, animators and placeholder assets. No game logic.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Simulation;

namespace Host
{
    static class Build
    {
        static readonly Assembly game = typeof(PetLevelManager).Assembly;

        // The layers the game's code and its raycasts read.
        public const int IgnoreRaycastLayer = 2, UILayer = 5, NavigationLayer = 8, PlayerLayer = 9, InteractiveLayer = 10;

        public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), string tag = null, int layer = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            if (tag != null) go.tag = tag;
            go.layer = layer;
            return go;
        }

        // An empty marker whose position and facing the game reads.
        public static Transform Spot(string name, Transform parent, Vector3 position, float pitch = 0f, float yaw = 0f)
        {
            Transform t = Obj(name, parent, position).transform;
            t.rotation = Quaternion.Euler(pitch, yaw, 0f);
            return t;
        }

        // Adds a component. A game component gets what Unity's serialization gives a scene or
        // prefab object: no null arrays, lists, strings, curves or [Serializable] field objects.
        public static T Add<T>(GameObject go) where T : Component
        {
            T c = go.AddComponent<T>();
            if (c.GetType().Assembly == game) Serialized(c, 0);
            return c;
        }

        static void Serialized(object o, int depth)
        {
            for (Type t = o.GetType(); t != null && t.Assembly == game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft == typeof(AnimationCurve)) v = new AnimationCurve();
                    else if (depth < 3 && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false)
                             && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        v = Activator.CreateInstance(ft);
                        Serialized(v, depth + 1);
                    }
                    if (v != null) f.SetValue(o, v);
                }
        }

        public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default(Vector3))
        {
            BoxCollider b = go.AddComponent<BoxCollider>();
            b.size = size;
            b.center = center;
            return b;
        }

        public static Animator Animator(GameObject go, AnimatorControllerDesc desc)
        {
            Animator a = go.AddComponent<Animator>();
            a.controllerDesc = desc;
            return a;
        }

        public static AnimatorStateDesc State(string name, float length = 1f, string next = null, bool loop = false, params object[] events)
        {
            AnimatorStateDesc s = new AnimatorStateDesc { name = name, length = length, next = next, loop = loop };
            for (int i = 0; i + 1 < events.Length; i += 2)
                s.events.Add(new AnimationEventDesc { time = Convert.ToSingle(events[i]), function = (string)events[i + 1] });
            return s;
        }

        public static AnimatorTransitionDesc OnTrigger(string trigger, string to, string from = null)
        {
            return new AnimatorTransitionDesc { trigger = trigger, to = to, from = from };
        }

        public static AnimatorTransitionDesc OnBool(string name, bool value, string to, string from = null)
        {
            return new AnimatorTransitionDesc { boolName = name, boolValue = value, to = to, from = from };
        }

        // Adds an event to the named state.
        public static void Event(AnimatorControllerDesc d, string state, float time, string function, object parameter = null)
        {
            d.states.Find(s => s.name == state).events.Add(new AnimationEventDesc { time = time, function = function, parameter = parameter });
        }

        // Rests looping in `rest`; `trigger` plays `state`.
        public static AnimatorControllerDesc Controller(string rest, string trigger, AnimatorStateDesc state)
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = rest };
            d.states.Add(State(rest, 1f, null, true));
            d.states.Add(state);
            d.transitions.Add(OnTrigger(trigger, state.name));
            return d;
        }

        // Rests in `rest`; goTrigger plays `going` into `other`, backTrigger plays `returning` back into `rest`.
        public static AnimatorControllerDesc TwoWay(string rest, string going, string other, string returning, float length, string goTrigger = "Show", string backTrigger = "Hide")
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = rest };
            d.states.Add(State(rest, 1f, null, true));
            d.states.Add(State(going, length, other));
            d.states.Add(State(other, 1f, null, true));
            d.states.Add(State(returning, length, rest));
            d.transitions.Add(OnTrigger(goTrigger, going));
            d.transitions.Add(OnTrigger(backTrigger, returning));
            return d;
        }

        // NGUI buttons rest hidden in "ButtonHiding" and shown in "ButtonShowing"; "Show" and
        // "Hide" play "ButtonShow" and "ButtonHide" between them.
        public static AnimatorControllerDesc ButtonAnimator()
        {
            return TwoWay("ButtonHiding", "ButtonShow", "ButtonShowing", "ButtonHide", 0.3f);
        }

        // An AnimatorController over an Animator with no described states: triggers and bools are kept.
        public static AnimatorController Animated(GameObject go)
        {
            go.AddComponent<Animator>();
            AnimatorController a = Add<AnimatorController>(go);
            a.myAnimator = go.GetComponent<Animator>();
            return a;
        }

        // Art comes back from Resources as a blank placeholder named after its path.
        public static T Asset<T>(string path) where T : UnityEngine.Object
        {
            return Resources.Load<T>(path);
        }

        public static UILabel Label(string name, Transform parent, string text, Vector3 position = default(Vector3))
        {
            UILabel l = Obj(name, parent, position, null, UILayer).AddComponent<UILabel>();
            l.text = text;
            return l;
        }
    }
}
