/*
 * Binds the music-enabled setting: writing the binding stores the flag, applies it to the ambient
 * mixer volume and saves settings. The stored value is also applied once on construction.
 */
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.Model;
using Assets.Scripts.Sounds;
using UnityEngine;

namespace Assets.Scripts.Settings
{
    public class AudioSettingsManager
    {
        public AudioSettingsManager(SettingsDataManager data)
        {
            Enabled = new PropertyBinding<bool>(() => data.Value.MusicEnabled, enabled => {
                data.Value.MusicEnabled = enabled;
                Apply(enabled);
                data.Save();
            }, true);
            Apply(data.Value.MusicEnabled);
        }

        public PropertyBinding<bool> Enabled { get; }

        private static void Apply(bool enabled)
        {
            var sounds = Object.FindObjectOfType<SoundManager>();
            // With no SoundManager in the scene the flag is still stored, but the mixer is left as
            // it is.
            if (sounds)
                sounds.AmbientGroup.audioMixer.SetFloat("Ambient Volume", utils.Utils.valueToDb(enabled ? 1f : 0f));
        }
    }
}
