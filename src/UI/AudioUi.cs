/*
 * Binds the music toggle to the audio settings binding on start and removes that binding when this
 * object is destroyed.
 */
using Assets.Scripts.Settings;
using Assets.Scripts.UI.Components;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class AudioUi : MonoBehaviour
    {
        public SwitchToggle Music;

        AudioSettingsManager manager;

        void Start()
        {
            manager = SettingsManager.Instance.AudioSettingsManager;
            manager.Enabled.BindProperty(Music);
        }

        void OnDestroy()
        {
            manager.Enabled.RemoveBinding(Music);
        }
    }
}
