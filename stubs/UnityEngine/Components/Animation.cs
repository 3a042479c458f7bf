// Stand-in for Unity's engine (UnityEngine.Animation, the legacy player, and AnimationClip): plays named clips for their length and sends their events; a plain working replacement so the game's code runs; not Unity's code.
using System.Collections.Generic;
using UnityEngine.Simulation;

namespace UnityEngine
{
    /// <summary>
    /// Plays one clip at a time, found by name in the clips list or as the default clip: each
    /// engine step advances its time, sends the clip's events passed in that step, and stops a
    /// non-looping clip once it reaches its length.
    /// </summary>
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public List<AnimationEventDesc> events = new List<AnimationEventDesc>();   // filled by host/
        public AnimationClip() { }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;                                     // the default clip
        public List<AnimationClip> clips = new List<AnimationClip>();  // filled by host/
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        AnimationClip playing;
        float time;
        bool justStarted;

        public bool isPlaying { get { return playing != null; } }

        public AnimationClip GetClip(string name)
        {
            foreach (var c in clips) if (c != null && c.name == name) return c;
            return clip != null && clip.name == name ? clip : null;
        }

        public bool Play() { return clip != null && Play(clip.name); }
        // An unknown clip plays for 0 s.
        public bool Play(string animation)
        {
            playing = GetClip(animation);
            time = 0f;
            justStarted = true;
            return playing != null;
        }

        void Awake() { playing = null; }
        void OnEnable() { if (playAutomatically && clip != null) Play(); }
        void OnDisable() { playing = null; }

        bool Loops(AnimationClip c)
        {
            var m = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
            return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever;
        }

        internal override void EngineUpdate(float dt)
        {
            var c = playing;
            if (c == null || dt <= 0f) return;
            float prev = time;
            bool inclusive = justStarted;
            justStarted = false;
            time += dt;
            bool loop = Loops(c);
            AnimationEvents.Fire(gameObject, c.events, c.length, loop && c.length > 0f, prev, time, inclusive,
                                 () => playing == c && !justStarted && IsRunning);
            if (playing == c && !justStarted && !loop && time >= c.length) playing = null;
        }
    }
}
