// Stand-in for Unity's engine (UnityEngine.Animator and its state/clip info): parameters plus a state machine run from a controller description; a plain working replacement so the game's code runs; not Unity's code.
using System.Collections.Generic;
using System.Text;
using UnityEngine.Simulation;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimationInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state != null && Animator.SameState(state, name); }
    }

    public class Animator : Behaviour
    {
        public AnimatorControllerDesc controllerDesc;   // set by host/ where a job waits on an animation
        public float speed { get; set; } = 1f;
        public Vector3 deltaPosition { get { return Vector3.zero; } }   // no root motion
        public Quaternion rootRotation { get { return transform.rotation; } }

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly HashSet<int> triggers = new HashSet<int>();
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string state;               // current state name (null: none yet)
        AnimatorStateDesc stateDesc;
        float stateTime;
        bool justEntered;
        int entries;

        public static int StringToHash(string name)
        {
            var b = Encoding.UTF8.GetBytes(name ?? "");
            return (int)Crc32Util.Compute(b, 0, b.Length);
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { triggers.Add(id); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { triggers.Remove(id); }
        public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bools.TryGetValue(id, out var v); return v; }
        public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { ints.TryGetValue(id, out var v); return v; }
        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
        public float GetFloat(int id) { floats.TryGetValue(id, out var v); return v; }

        // Enters the state (by "State" or "Layer.State"); an undescribed one is entered by name and stays.
        // Without a time, playing the current state again does not restart it, as in Unity.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Init();
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (state != null && SameState(state, stateName)) return;
                normalizedTime = 0f;
            }
            // The layer argument is ignored, and a state name that controllerDesc does not
            // describe is still entered; Unity instead looks the state up in the layers and, when
            // it is not found, logs a warning and keeps the current state.
            Enter(stateName, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Init();
            // layerIndex is ignored, because this stub tracks a single state for the whole
            // animator, whereas Unity keeps one current state for each layer.
            return new AnimatorStateInfo { state = state };
        }

        // One clip per state, named after the state, with the state's length.
        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
        {
            Init();
            if (state == null) return new AnimationInfo[0];
            if (!clips.TryGetValue(state, out var clip))
                clips[state] = clip = new AnimationClip { name = ShortName(state), length = stateDesc != null ? stateDesc.length : 0f };
            return new[] { new AnimationInfo { clip = clip } };
        }

        internal static bool SameState(string a, string b)
        {
            if (a == null || b == null) return false;
            return a == b || a.EndsWith("." + b) || b.EndsWith("." + a);
        }
        static string ShortName(string s) { int i = s.LastIndexOf('.'); return i < 0 ? s : s.Substring(i + 1); }

        void Init()
        {
            if (state == null && controllerDesc != null && controllerDesc.defaultState != null) Enter(controllerDesc.defaultState, 0f);
        }

        void Enter(string name, float normalizedTime)
        {
            stateDesc = controllerDesc?.states?.Find(s => SameState(s.name, name));
            state = stateDesc != null ? stateDesc.name : name;
            stateTime = stateDesc != null ? normalizedTime * stateDesc.length : 0f;
            justEntered = true;
            entries++;
        }

        // A new or cloned animator starts in the default state.
        void Awake() { state = null; stateDesc = null; stateTime = 0f; }

        // Deactivation rewinds the controller to its default state, as Unity rebinds it on enable.
        void OnDisable()
        {
            if (controllerDesc == null) return;
            state = null;
            stateDesc = null;
            triggers.Clear();
        }

        internal override void EngineUpdate(float dt)
        {
            Init();
            if (controllerDesc == null || state == null) return;
            if (controllerDesc.transitions != null)
                foreach (var t in controllerDesc.transitions)
                {
                    if (t.from != null && !SameState(state, t.from)) continue;
                    bool ok;
                    if (t.trigger != null) ok = triggers.Contains(StringToHash(t.trigger));
                    else if (t.boolName != null) ok = GetBool(t.boolName) == t.boolValue && !SameState(state, t.to);
                    else if (t.intName != null) ok = GetInteger(t.intName) == t.intValue && !SameState(state, t.to);
                    else continue;
                    if (!ok) continue;
                    if (t.trigger != null) triggers.Remove(StringToHash(t.trigger));
                    // The switch happens at once, with no blend duration or exit time, whereas
                    // Unity transitions can blend over a duration and wait for an exit time.
                    Enter(t.to, 0f);
                    break;
                }
            var s = stateDesc;
            if (s == null) return;
            if (s.colliderEnabled.HasValue && collider != null) collider.enabled = s.colliderEnabled.Value;
            if (s.childCollidersEnabled.HasValue)
                for (int i = 0; i < transform.childCount; i++)
                {
                    Collider c = transform.GetChild(i).GetComponent<Collider>();
                    if (c != null) c.enabled = s.childCollidersEnabled.Value;
                }
            float d = dt * speed;
            if (d <= 0f) return;
            float prev = stateTime;
            bool inclusive = justEntered;
            justEntered = false;
            stateTime += d;
            int at = entries;
            AnimationEvents.Fire(gameObject, s.events, s.length, s.loop, prev, stateTime, inclusive, () => entries == at && IsRunning);
            if (entries == at && !s.loop && s.next != null && stateTime >= s.length) Enter(s.next, 0f);
        }
    }
}
