// Stand-in for the Unity engine API: AudioClip (sample counts, no sound data) and AudioSource (a play position that runs on game time).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1f, m_Time;
        // Assigning a clip stops the source and rewinds it.
        public AudioClip clip { get => m_Clip; set { m_Clip = value; isPlaying = false; m_Time = 0f; } }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public float time { get => m_Time; set => m_Time = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f; }
        public bool isPlaying { get; private set; }

        // Starts from the current time, or from the start when already playing.
        public void Play()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
            if (isPlaying || m_Time >= clip.length) m_Time = 0f;
            isPlaying = true;
        }

        internal override void EngineUpdate()
        {
            if (!isPlaying) return;
            if (clip == null) { isPlaying = false; return; }
            m_Time += Time.deltaTime * pitch;
            if (m_Time >= clip.length) { isPlaying = false; m_Time = 0f; }
        }
    }
}
