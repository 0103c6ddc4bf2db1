/*
 * Plays a looping ambient theme and short UI effect clips, each on its own AudioSource added to
 * this object. Awake starts the theme silent with its low-pass cutoff at zero, and Start runs a
 * coroutine that fades both up together after half a second. Every frame the effects mute mixer
 * parameter follows Time.timeScale, and each public UI method replays one preloaded source.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using Utils = Assets.Scripts.utils.Utils;

namespace Assets.Scripts.Sounds
{
    public class SoundManager : Singleton<SoundManager>
    {
        public AudioClip Theme;
        public AudioClip Button;
        public AudioClip Toggle;
        public AudioClip Switch;

        private AudioSource audioSource;
        private AudioLowPassFilter lowpass;
        [SerializeField] private float Duration;
        [SerializeField] private float Vol;
        [SerializeField] private float CutoutFreq;
        [SerializeField] public AudioMixerGroup MasterGroup;
        [SerializeField] public AudioMixerGroup AmbientGroup;
        [SerializeField] public AudioMixerGroup EffectsMuteGroup;
        [SerializeField] public AudioMixerGroup EffectsGroup;
        [SerializeField] public AudioMixerGroup UiGroup;

        private AudioSource buttonSource;
        public float ButtonVolume = 1f;

        private AudioSource toggleSource;
        public float ToggleVolume = 1f;

        private AudioSource switchSource;
        public float SwitchVolume = 1f;



        private void Awake()
        {
            // When the base Awake returns false, the rest of setup is skipped and no sources or
            // filter are added.
            if (!base.Awake())
            {
                return;
            }

            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.loop = true;
            audioSource.outputAudioMixerGroup = AmbientGroup;
            audioSource.clip = Theme;

            lowpass = gameObject.AddComponent<AudioLowPassFilter>();

            // The theme plays at volume zero with the filter fully closed, so it can't be heard
            // until FadeAudio raises both.
            audioSource.Play();
            audioSource.volume = 0f;
            lowpass.cutoffFrequency = 0f;

            buttonSource = createSource(Button, ButtonVolume);
            toggleSource = createSource(Toggle, ToggleVolume);
            switchSource = createSource(Switch, SwitchVolume);
        }
        void Start()
        {
            StartCoroutine(FadeAudio());
        }

        private IEnumerator FadeAudio()
        {
            yield return new WaitForSeconds(0.5f);
            // Both tweens are inserted at time zero, so they run side by side over Duration: the
            // volume eases quadratically up to Vol while the cutoff eases exponentially up to
            // CutoutFreq.
            new Scripts.UI.Components.HideShowAnimation(
                DOTween.Sequence().Insert(
                    0,
                    audioSource.DOFade(Vol, Duration).SetEase(Ease.InQuad))
                    .Insert(
                        0,
                        DOTween.To(
                            () => lowpass.cutoffFrequency,
                            value => { lowpass.cutoffFrequency = value; },
                            CutoutFreq,
                            Duration).SetEase(Ease.InExpo))).Show(true);
        }

        private AudioSource createSource(AudioClip audio, float volume)
        {
            // Effect sources don't loop and go to UiGroup; the volume is read once here, so later
            // edits to the volume fields don't reach sources that already exist.
            var result = gameObject.AddComponent<AudioSource>();
            result.loop = false;
            result.volume = volume;
            result.outputAudioMixerGroup = UiGroup;
            result.clip = audio;
            return result;
        }

        private void Update()
        {
            // Recomputed every frame from Time.timeScale through Utils.valueToDb, so the mixer
            // value follows any change to the time scale on the next frame.
            EffectsMuteGroup.audioMixer.SetFloat("Effects Mute Volume", Utils.valueToDb(Time.timeScale));
        }

        public void UISwitch()
        {
            switchSource.Play();
        }

        public void UIButton()
        {
            buttonSource.Play();
        }

        public void UIToggle()
        {
            toggleSource.Play();
        }

        public void UIInputKey()
        {
            // Key input reuses the button clip's source.
            buttonSource.Play();
        }
    }
}
