// Stand-in for UnityEngine.AudioSource: plays its clip for the clip's length; no sound is made.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        float startedAt = -1f;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get; set; }
        public bool isPlaying { get { return startedAt >= 0 && m_Clip != null && (m_Loop || Time.time < startedAt + m_Clip.length); } }

        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1f; }
    }

    /// Stand-in for UnityEngine.AudioListener: the ears of the scene; nothing is heard.
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
