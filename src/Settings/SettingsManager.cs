/*
 * A lazily created hub for the settings managers. Its constructor reads the DataLayer singleton's
 * settings data, so it must first be touched after that singleton exists.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Optimization;

namespace Assets.Scripts.Settings
{
    public class SettingsManager
    {
        private static SettingsManager instance;

        public static SettingsManager Instance => instance ?? (instance = new SettingsManager());

        private readonly SettingsDataManager data;

        private SettingsManager()
        {
            data = Singleton<DataLayer>.Instance.SettingsDataManager;
            GameplaySettingsManager = new GameplaySettingsManager(data);
            AudioSettingsManager = new AudioSettingsManager(data);
        }

        public GameplaySettingsManager GameplaySettingsManager { get; }

        public AudioSettingsManager AudioSettingsManager { get; }

        /// <summary>
        /// The input and video managers are scene singletons looked up on each access and may be
        /// absent.
        /// </summary>
        public InputSettingsManager InputSettingsManager => Singleton<InputSettingsManager>.Instance;

        public VideoSettingsManager VideoSettingsManager => Singleton<VideoSettingsManager>.Instance;

        public void Reset()
        {
            data.Clear();
            // After clearing, the defaults are pushed through the bindings so their setters apply
            // and save them.
            GameplaySettingsManager.UiPadding.Value = data.Value.UiPadding;
            AudioSettingsManager.Enabled.Value = data.Value.MusicEnabled;
            // Unity's bool conversion skips managers that are missing from the scene or destroyed.
            if (VideoSettingsManager) VideoSettingsManager.Reset.Value = null;
            if (InputSettingsManager) InputSettingsManager.Reset.Value = null;
        }
    }
}
