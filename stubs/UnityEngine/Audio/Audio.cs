// Stand-in for UnityEngine (Unity engine, audio module): AudioClip, AudioSource, AudioListener, AudioLowPassFilter,
// and UnityEngine.Audio: AudioMixer, AudioMixerGroup. No sound is made; sources keep their state and play time.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>
    /// Audio objects here only hold settings. Playback state is timed from unscaled time by clip
    /// length and ignores pitch, which in Unity changes playback speed.
    /// </summary>
    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples, m_Frequency = 44100;

        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_SpatialBlend;
        private bool playing;
        private float startedAt, oneShotsEnd = -1f;

        private static float Now => Time.unscaledTime;

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public AudioMixerGroup outputAudioMixerGroup { get => m_OutputAudioMixerGroup; set => m_OutputAudioMixerGroup = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }

        // Playing until Stop, or until the clip's length has passed (a looping clip plays on).
        public bool isPlaying =>
            (playing && m_audioClip != null && (m_Loop || Now - startedAt < m_audioClip.length)) || Now < oneShotsEnd;

        public void Play()
        {
            if (m_audioClip == null) return;
            playing = true;
            startedAt = Now;
        }

        public void Stop()
        {
            playing = false;
            oneShotsEnd = -1f;
        }

        public void PlayOneShot(AudioClip clip) { if (clip != null) oneShotsEnd = Math.Max(oneShotsEnd, Now + clip.length); }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class AudioLowPassFilter : Behaviour
    {
        [SerializeField] private float m_CutoffFrequency = 5000f;
        public float cutoffFrequency { get => m_CutoffFrequency; set => m_CutoffFrequency = value; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public AudioMixer(string name) { this.name = name; }

        // Host-facing: adds a group to this mixer.
        public AudioMixerGroup AddGroup(string name) => new AudioMixerGroup(this, name);

        /// <summary>
        /// Stores any name and always returns true, whereas Unity returns false when the mixer has
        /// no exposed parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
        public AudioMixer audioMixer { get; }
    }
}
