// Stand-in for UnityEngine.ParticleSystem: plays for its duration (no particles are drawn).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get { return system.m_Duration; } }
            public float startSizeMultiplier { get { return system.m_StartSizeMultiplier; } set { system.m_StartSizeMultiplier = value; } }
        }

        [SerializeField] float m_Duration = 5f;
        [SerializeField] float m_StartSizeMultiplier = 1f;
        float startedAt = -1f;
        int particles;

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return startedAt >= 0 && Time.time < startedAt + m_Duration; } }
        /// <summary>
        /// Counts one particle while playing and none after, while Unity counts the particles
        /// actually alive.
        /// </summary>
        public int particleCount { get { return isPlaying ? particles : 0; } }

        public void Play() { startedAt = Time.time; particles = 1; }
        public void Stop() { startedAt = -1f; }
        public void Clear() { particles = 0; }
    }
}
