// Stand-in for Unity's engine (UnityEngine.ParticleSystem, Unity 4 API): keeps its settings and whether it is playing; emits nothing; a plain working replacement so the game's code runs; not Unity's code.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool playOnAwake { get; set; } = true;
        public bool enableEmission { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public float gravityModifier { get; set; }
        public float time { get; set; }

        bool playing;

        // A non-looping system plays for its duration plus the life of its last particles.
        public bool isPlaying { get { return playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var p in Systems(withChildren))
            {
                if (!p.playing) p.time = 0f;
                p.playing = true;
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.playing = false; p.time = 0f; } }
        public void Clear() { }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        void Awake() { playing = playOnAwake; time = 0f; }

        internal override void EngineUpdate(float dt)
        {
            if (!playing) return;
            time += dt;
            if (!loop && time >= duration + 5f) { playing = false; time = 0f; }
        }
    }
}
