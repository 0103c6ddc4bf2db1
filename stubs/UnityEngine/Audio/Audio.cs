// Stand-in for UnityEngine (Unity engine, audio module): AudioClip, AudioSource, AudioListener, AudioLowPassFilter,
// and UnityEngine.Audio: AudioMixer, AudioMixerGroup. No sound is made; sources keep their state and play time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples, m_Channels = 1, m_Frequency = 44100;

        public int samples => m_Samples;
        public int channels => m_Channels;
        public int frequency => m_Frequency;
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private float m_SpatialBlend;
        private bool playing, paused;
        private float startedAt, pausedAt, oneShotsEnd = -1f;

        private static float Now => Time.unscaledTime;
        private float Elapsed => (paused ? pausedAt : Now) - startedAt;

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public AudioMixerGroup outputAudioMixerGroup { get => m_OutputAudioMixerGroup; set => m_OutputAudioMixerGroup = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }

        // Playing until Stop, or until the clip's length has passed (a looping clip plays on).
        public bool isPlaying =>
            (playing && !paused && m_audioClip != null && (m_Loop || Elapsed < m_audioClip.length)) || Now < oneShotsEnd;

        public float time
        {
            get
            {
                if (!playing || m_audioClip == null || m_audioClip.length <= 0) return 0f;
                return m_Loop ? Elapsed % m_audioClip.length : Math.Min(Elapsed, m_audioClip.length);
            }
            set => startedAt = (paused ? pausedAt : Now) - value;
        }

        public void Play()
        {
            if (m_audioClip == null) return;
            playing = true;
            paused = false;
            startedAt = Now;
        }

        public void Stop()
        {
            playing = paused = false;
            oneShotsEnd = -1f;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pausedAt = Now;
        }

        public void UnPause()
        {
            if (!paused) return;
            startedAt += Now - pausedAt;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) oneShotsEnd = Math.Max(oneShotsEnd, Now + clip.length); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length * Math.Max(Time.timeScale, 0.01f));
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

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
        private readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        public AudioMixer(string name) { this.name = name; }

        // Host-facing: adds a group to this mixer.
        public AudioMixerGroup AddGroup(string name)
        {
            var group = new AudioMixerGroup(this, name);
            groups.Add(group);
            return group;
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
            groups.Where(g => string.IsNullOrEmpty(subPath) || g.name.IndexOf(subPath, StringComparison.OrdinalIgnoreCase) >= 0).ToArray();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
        public AudioMixer audioMixer { get; }
    }
}
