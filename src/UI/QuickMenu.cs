/*
 * Runs an in-game quick menu with two states. While playing, only Pause shows; while paused, Play,
 * Restart, Exit, Music and, on desktop only, Edit show. Start wires each button both to the local
 * visibility update and to the NavManager and LevelLoader singletons. It also binds a music toggle
 * to the audio settings' Enabled property, and OnDestroy removes that binding. The whole menu
 * hides while the current navigation link is named Controls.
 */
namespace Assets.Scripts.UI
{
    using Assets.Scripts.Model;
    using Assets.Scripts.UI.Navigation;
    using Assets.Scripts.Util;
    using Core.Scripts.Ui.Binding;
    using Settings;
    using System;
    using global::UnityEngine;
    using global::UnityEngine.UI;

    public class QuickMenu : MonoBehaviour
    {
        public ButtonUi Edit;

        public ButtonUi Pause, Play;

        public ButtonUi Restart, Exit, Music;

        private AudioSettingsManager audioSettings;

        private MusicMuteButton musicMuteButton;

        // Use this for initialization
        private void Start()
        {
            // Play and Pause also get navigation handlers further down, so one press changes both
            // visibility and navigation.
            Play.OnSelected += () => update(paused: false);
            Pause.OnSelected += () => update(paused: true);

            this.setupMusicButton();
            // Starts in the playing state, where only Pause is visible.
            this.update(paused: false);
            var navManager = NavManager.Instance;
            Edit.OnSelected += () => Singleton<LevelLoader>.Instance.LoadEditor();
            Pause.OnSelected += () => navManager.Navigate("Options");
            Play.OnSelected += () => navManager.NavUrl = string.Empty;
            Exit.OnSelected += () => Singleton<LevelLoader>.Instance.LoadMenu();
            Restart.OnSelected += () => Singleton<LevelLoader>.Instance.ReloadScene();
            // When navlink is null, its Name compares as null, which is not "Controls", so the
            // menu stays active.
            navManager.OnNavigationChange += (navlink, chunks) => gameObject.SetActive(navlink?.Name != "Controls");
        }

        private void setupMusicButton()
        {
            this.audioSettings = SettingsManager.Instance.AudioSettingsManager;
            // The first glyph string shows when the bound value is true and the second when it is
            // false.
            this.musicMuteButton = new MusicMuteButton("\uE04F", "\uE050", Music.GetComponentInChildren<Text>());
            this.audioSettings.Enabled.BindProperty(this.musicMuteButton);
            // Assigning Value goes through the setter, which updates the label and raises
            // OnValueChanged for the binding.
            this.Music.OnSelected += () => this.musicMuteButton.Value = !this.musicMuteButton.Value;
        }

        private void update(bool paused)
        {
            Pause.gameObject.SetActive(!paused);
            // Edit appears only when the game is paused and running on a desktop device.
            Edit.gameObject.SetActive(paused && SystemInfo.deviceType == DeviceType.Desktop);
            Play.gameObject.SetActive(paused);
            Restart.gameObject.SetActive(paused);
            Exit.gameObject.SetActive(paused);
            this.Music.gameObject.SetActive(paused);
        }

        private void OnDestroy()
        {
            // Undoes the BindProperty made in setupMusicButton.
            this.audioSettings.Enabled.RemoveBinding(this.musicMuteButton);
        }

        /// <summary>
        /// Binding adapter that shows a bool as one of two label strings on a Text field.
        /// </summary>
        private class MusicMuteButton : UiBinding<bool>
        {
            private string MuteText;

            private string PlayingText;

            private Text TextField;

            public MusicMuteButton(string muteText, string playingText, Text textField)
            {
                this.MuteText = muteText;
                this.PlayingText = playingText;
                this.TextField = textField;
            }

            private bool _value;
            public bool Value
            {
                get => _value;
                set
                {
                    this._value = value;
                    this.TextField.text = value ? this.MuteText : this.PlayingText;
                    this.OnValueChanged?.Invoke(value);
                }
            }

            /// <summary>
            /// Starting with an empty handler means the event is never null when it is raised.
            /// </summary>
            public event Action<bool> OnValueChanged = b => { };
        }
    }
}
