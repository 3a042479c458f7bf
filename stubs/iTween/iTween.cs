// Stand-in for the iTween asset: tweens read from a Hashtable run over "time" after "delay" in scaled time, move/rotate/shake transforms, fade audio, tween values and call onstart/onupdate/oncomplete; not iTween's code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs tweens from one shared list: the static calls queue a tween on the target's single iTween
/// component, and that component's EngineUpdate advances its own tweens each frame. Each tween
/// reads its start and end values only once its delay has run out. It then applies an eased
/// fraction of elapsed over time to a position, Euler angles, audio volume and pitch, or a plain
/// value, fires onupdate, and, when it ends without looping, fires oncomplete.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic, punch
    }
    public enum LoopType { none, loop, pingPong }

    class Tween
    {
        public iTween runner;
        public string kind, name;
        public Hashtable args;
        public float delay, time, elapsed;
        public EaseType ease;
        public LoopType loop;
        public bool local, started, stopped;
        public object from, to;
        public Vector3 origin;
        public AudioSource source;
    }

    // Every tween in play; each iTween component advances the ones on its own object.
    static readonly List<Tween> tweens = new List<Tween>();

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // An odd trailing argument is dropped silently in this stub, whereas iTween logs an error
        // and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void Init(GameObject target) { Runner(target); }
    public static void MoveTo(GameObject target, Hashtable args) { Add(target, "move", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Add(target, "rotate", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Add(target, "value", args); }
    public static void AudioTo(GameObject target, Hashtable args) { Add(target, "audio", args); }
    public static void ShakePosition(GameObject target, Hashtable args) { Add(target, "shake", args); }

    public static void Stop(GameObject target) { StopWhere(target, null); }
    public static void StopByName(GameObject target, string name) { StopWhere(target, name); }
    public static void Stop(GameObject target, bool includechildren)
    {
        Stop(target);
        if (!includechildren || target == null) return;
        for (int i = 0; i < target.transform.childCount; i++) Stop(target.transform.GetChild(i).gameObject, true);
    }

    static void StopWhere(GameObject target, string name)
    {
        if (target == null) return;
        foreach (Tween t in tweens.ToArray())
            if (t.runner != null && t.runner.gameObject == target && (name == null || t.name == name)) Remove(t);
    }

    static void Remove(Tween t)
    {
        t.stopped = true;
        tweens.Remove(t);
        if (t.kind == "shake" && t.started && t.runner != null) SetPosition(t, t.origin);
    }

    /// <summary>
    /// One shared component per object runs all of that object's tweens here, unlike iTween, which
    /// adds a new iTween component for every tween.
    /// </summary>
    static iTween Runner(GameObject go)
    {
        iTween r = go.GetComponent<iTween>();
        return r != null ? r : go.AddComponent<iTween>();
    }

    static float Num(Hashtable a, string key, float def) { return a.Contains(key) ? Convert.ToSingle(a[key]) : def; }

    static void Add(GameObject target, string kind, Hashtable args)
    {
        if (target == null) return;
        Tween t = new Tween { runner = Runner(target), kind = kind, args = args, name = args["name"] as string };
        t.delay = Num(args, "delay", 0f);
        t.time = Num(args, "time", 1f);
        // Only enum values are accepted for easetype and looptype in this stub, and a string name
        // fails this cast with an exception, whereas iTween also takes the names as strings.
        t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        t.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : args["loop"] is LoopType lt ? lt : LoopType.none;
        t.local = args.Contains("islocal") && (bool)args["islocal"];
        tweens.Add(t);
    }

    internal override void EngineUpdate(float dt)
    {
        tweens.RemoveAll(t => t.runner == null);
        foreach (Tween t in tweens.ToArray())
            if (t.runner == this && !t.stopped) Advance(t, dt);
    }

    static void Advance(Tween t, float dt)
    {
        if (!t.started)
        {
            t.delay -= dt;
            if (t.delay > 0f) return;
            dt = -t.delay;
            Begin(t);
            if (t.stopped) return;
        }
        t.elapsed += dt;
        bool done = t.elapsed >= t.time - 1e-4f;
        float p = t.time > 0f ? Mathf.Clamp01(t.elapsed / t.time) : 1f;
        object value = Apply(t, Ease(t.ease, p));
        if (done && t.loop != LoopType.none)
        {
            t.elapsed = t.time > 0f ? t.elapsed - t.time : 0f;
            if (t.loop == LoopType.pingPong) { object f = t.from; t.from = t.to; t.to = f; }
        }
        Callback(t, "onupdate", t.kind == "value" ? value : t.args["onupdateparams"]);
        if (done && t.loop == LoopType.none && !t.stopped)
        {
            Remove(t);
            Callback(t, "oncomplete", t.args["oncompleteparams"]);
        }
    }

    // Reads the start and end values when the tween starts (after its delay).
    static void Begin(Tween t)
    {
        t.started = true;
        Transform tr = t.runner.transform;
        Hashtable a = t.args;
        if (t.kind == "move" || t.kind == "shake")
        {
            t.origin = t.local ? tr.localPosition : tr.position;
            Vector3 to = t.origin;
            if (a["position"] is Transform pt) to = t.local ? pt.localPosition : pt.position;
            else if (a["position"] is Vector3 pv) to = pv;
            to = new Vector3(Num(a, "x", to.x), Num(a, "y", to.y), Num(a, "z", to.z));
            if (t.kind == "shake" && a["amount"] is Vector3 am) to = am;
            else if (t.kind == "shake") to = new Vector3(Num(a, "x", 0f), Num(a, "y", 0f), Num(a, "z", 0f));
            t.from = t.origin;
            t.to = to;
            if (t.kind == "move" && a.Contains("speed")) t.time = Vector3.Distance(t.origin, to) / Num(a, "speed", 1f);
        }
        else if (t.kind == "rotate")
        {
            Vector3 e = t.local ? tr.localEulerAngles : tr.eulerAngles;
            Vector3 to = a["rotation"] is Vector3 rv ? rv : e;
            t.from = e;
            t.to = new Vector3(Num(a, "x", to.x), Num(a, "y", to.y), Num(a, "z", to.z));
        }
        else if (t.kind == "audio")
        {
            t.source = a["audiosource"] as AudioSource;
            if (t.source == null) t.source = t.runner.GetComponent<AudioSource>();
            if (t.source == null) { Remove(t); return; }
            t.from = new Vector2(t.source.volume, t.source.pitch);
            t.to = new Vector2(Num(a, "volume", t.source.volume), Num(a, "pitch", t.source.pitch));
        }
        else
        {
            t.from = a["from"]; t.to = a["to"];
            if (IsNumber(t.from) && IsNumber(t.to)) { t.from = Convert.ToSingle(t.from); t.to = Convert.ToSingle(t.to); }
        }
        // A transform tween that starts replaces a running one of the same kind on the object.
        if (t.kind != "value" && t.kind != "audio")
            foreach (Tween o in tweens.ToArray())
                if (o != t && o.runner == t.runner && o.kind == t.kind && o.started) Remove(o);
        Callback(t, "onstart", a["onstartparams"]);
    }

    static bool IsNumber(object o) { return o is float || o is int || o is double || o is long; }

    static float Lerp(float a, float b, float f) { return a + (b - a) * f; }
    static float LerpAngle(float a, float b, float f) { return a + ((((b - a) % 360f) + 540f) % 360f - 180f) * f; }

    // Applies the eased fraction f and returns the current value.
    static object Apply(Tween t, float f)
    {
        Transform tr = t.runner.transform;
        switch (t.kind)
        {
            case "move":
            {
                Vector3 a = (Vector3)t.from, b = (Vector3)t.to;
                Vector3 p = new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
                SetPosition(t, p);
                return p;
            }
            case "shake":
            {
                Vector3 amount = (Vector3)t.to * (1f - f);
                Vector3 p = t.origin + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z));
                SetPosition(t, f >= 1f ? t.origin : p);
                return p;
            }
            case "rotate":
            {
                Vector3 a = (Vector3)t.from, b = (Vector3)t.to;
                Vector3 e = new Vector3(LerpAngle(a.x, b.x, f), LerpAngle(a.y, b.y, f), LerpAngle(a.z, b.z, f));
                if (t.local) tr.localEulerAngles = e; else tr.eulerAngles = e;
                return e;
            }
            case "audio":
            {
                Vector2 a = (Vector2)t.from, b = (Vector2)t.to;
                if (t.source != null) { t.source.volume = Lerp(a.x, b.x, f); t.source.pitch = Lerp(a.y, b.y, f); }
                return null;
            }
        }
        if (t.from is float ff) return Lerp(ff, (float)t.to, f);
        if (t.from is Vector3 v3) { Vector3 b = (Vector3)t.to; return new Vector3(Lerp(v3.x, b.x, f), Lerp(v3.y, b.y, f), Lerp(v3.z, b.z, f)); }
        if (t.from is Vector2 v2) { Vector2 b = (Vector2)t.to; return new Vector2(Lerp(v2.x, b.x, f), Lerp(v2.y, b.y, f)); }
        if (t.from is Color c) { Color b = (Color)t.to; return new Color(Lerp(c.r, b.r, f), Lerp(c.g, b.g, f), Lerp(c.b, b.b, f), Lerp(c.a, b.a, f)); }
        if (t.from is Rect r) { Rect b = (Rect)t.to; return new Rect(Lerp(r.x, b.x, f), Lerp(r.y, b.y, f), Lerp(r.width, b.width, f), Lerp(r.height, b.height, f)); }
        return f >= 1f ? t.to : t.from;
    }

    static void SetPosition(Tween t, Vector3 p)
    {
        if (t.local) t.runner.transform.localPosition = p; else t.runner.transform.position = p;
    }

    // A callback is an Action<object>, or a method name sent to "<key>target" (default: the tweened object).
    static void Callback(Tween t, string key, object value)
    {
        if (t.stopped && key != "oncomplete") return;
        object cb = t.args[key];
        if (cb is Action<object> action) { action(value); return; }
        if (cb is string method)
        {
            GameObject target = t.args[key + "target"] as GameObject;
            if (target == null) target = t.runner != null ? t.runner.gameObject : null;
            if (target != null) target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Easing of the fraction t (0..1) by family (Quad, Cubic, ..., Elastic) and direction (In, Out, InOut).
    static float Ease(EaseType e, float t)
    {
        if (e == EaseType.linear || e == EaseType.punch) return t;
        // In this stub, spring is approximated by the easeOutBack curve, unlike iTween, which has
        // a spring curve of its own.
        if (e == EaseType.spring) e = EaseType.easeOutBack;
        string n = e.ToString();
        string family = n.StartsWith("easeInOut") ? n.Substring(9) : n.Substring(n.StartsWith("easeIn") ? 6 : 7);
        Func<float, float> inCurve = x =>
        {
            switch (family)
            {
                case "Quad": return x * x;
                case "Cubic": return x * x * x;
                case "Quart": return x * x * x * x;
                case "Quint": return x * x * x * x * x;
                case "Sine": return 1f - Mathf.Cos(x * Mathf.PI * 0.5f);
                case "Expo": return x <= 0f ? 0f : Mathf.Pow(2f, 10f * (x - 1f));
                case "Circ": return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - x * x));
                case "Back": return x * x * (2.70158f * x - 1.70158f);
                case "Elastic": return x <= 0f || x >= 1f ? x : -Mathf.Pow(2f, 10f * (x - 1f)) * Mathf.Sin((x - 1.075f) * 2f * Mathf.PI / 0.3f);
                default: // Bounce
                {
                    float y = 1f - x;
                    float o = y < 1f / 2.75f ? 7.5625f * y * y
                        : y < 2f / 2.75f ? 7.5625f * (y -= 1.5f / 2.75f) * y + 0.75f
                        : y < 2.5f / 2.75f ? 7.5625f * (y -= 2.25f / 2.75f) * y + 0.9375f
                        : 7.5625f * (y -= 2.625f / 2.75f) * y + 0.984375f;
                    return 1f - o;
                }
            }
        };
        if (n.StartsWith("easeInOut")) return t < 0.5f ? inCurve(t * 2f) * 0.5f : 1f - inCurve(2f - t * 2f) * 0.5f;
        if (n.StartsWith("easeIn")) return inCurve(t);
        return 1f - inCurve(1f - t);
    }
}
