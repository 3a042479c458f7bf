// Stand-in for Unity's engine (UnityEngine.ParticleSystem, Unity 4 API): keeps its settings and whether it is playing; emits nothing; a plain working replacement so the game's code runs; not Unity's code.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool playOnAwake { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public float startDelay { get; set; }
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float playbackSpeed { get; set; } = 1f;
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public int maxParticles { get; set; } = 1000;
        public float gravityModifier { get; set; }
        public float time { get; set; }

        bool playing, paused;

        // A non-looping system plays for its duration plus the life of its last particles.
        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var p in Systems(withChildren))
            {
                if (!p.playing) p.time = 0f;
                p.playing = true;
                p.paused = false;
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.playing = p.paused = false; p.time = 0f; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (var p in Systems(withChildren)) if (p.playing) p.paused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        void Awake() { playing = playOnAwake; paused = false; time = 0f; }

        internal override void EngineUpdate(float dt)
        {
            if (!playing || paused) return;
            time += dt * playbackSpeed;
            if (!loop && time >= startDelay + duration + startLifetime) { playing = false; time = 0f; }
        }
    }
}
