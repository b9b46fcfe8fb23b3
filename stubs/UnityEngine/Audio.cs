// Stand-in for the Unity engine's audio: AudioClip, AudioSource (plays on the simulated clock and logs what plays), AudioListener.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip() { }

        /// <summary>Seconds; a blank placeholder clip is 0 long.</summary>
        public float length { get; internal set; }
    }

    /// <summary>No sound is made: playing is a position on the simulated clock, and each Play is logged.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;

        [NonSerialized] private bool playing;
        [NonSerialized] private float position;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { if (!ReferenceEquals(m_Clip, value)) { playing = false; position = 0f; } m_Clip = value; }
        }

        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        public bool isPlaying { get { return playing; } }

        /// <summary>Playback position in seconds; Play starts from it.</summary>
        public float time { get { return position; } set { position = Math.Max(0f, value); } }

        public void Play()
        {
            if (m_Clip == null) return;
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Clip.length > 0f && position >= m_Clip.length) position = 0f;
            playing = true;
            Debug.Log(string.Format("[Audio] play {0}{1} on {2}", m_Clip.name, m_Loop ? " (loop)" : "", gameObject.name));
        }

        public void Pause() { playing = false; }

        public void Stop()
        {
            playing = false;
            position = 0f;
        }

        internal override void EngineOnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null) Play();
        }

        internal override void EngineOnDisable() { Stop(); }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!playing || m_Clip == null) return;
            position += deltaTime;
            if (position < m_Clip.length) return;
            if (m_Loop) position = m_Clip.length > 0f ? position % m_Clip.length : 0f;
            else Stop();
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
