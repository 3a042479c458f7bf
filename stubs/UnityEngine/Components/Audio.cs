// Stand-in for Unity's engine (UnityEngine.AudioSource, AudioClip): a source "plays" its clip for the clip's length, silently; a plain working replacement so the game's code runs; not Unity's code.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;   // a placeholder clip lasts 1 s unless set
        public AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }   // position in the clip, seconds

        bool playing;
        float oneShotLeft;

        public bool isPlaying { get { return playing || oneShotLeft > 0f; } }

        public void Play()
        {
            playing = clip != null;
            time = 0f;
        }
        public void Stop() { playing = false; time = 0f; oneShotLeft = 0f; }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotLeft = Math.Max(oneShotLeft, clip.length / Math.Max(Math.Abs(pitch), 0.01f));
        }

        void Awake() { playing = false; oneShotLeft = 0f; time = 0f; }   // a clone starts silent
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }

        internal override void EngineUpdate(float dt)
        {
            if (oneShotLeft > 0f) oneShotLeft -= dt;
            if (!playing) return;
            if (clip == null) { playing = false; return; }
            time += dt * Math.Abs(pitch);
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else { playing = false; time = 0f; }
        }
    }
}
