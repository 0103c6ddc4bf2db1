/*
 * A thin wrapper over a Data<SettingsData> backed by the given PreferenceJsonLayer. It forwards
 * Load, Save and Clear and exposes the current value.
 */
namespace Assets.Scripts.Model
{
    public class SettingsDataManager
    {
        public SettingsDataManager(PreferenceJsonLayer settingsLayer)
        {
            Settings = new Data<SettingsData>(settingsLayer, () => new SettingsData());
        }

        public Data<SettingsData> Settings { get; }

        /// <summary>
        /// Reads through Settings on every access rather than caching the instance.
        /// </summary>
        public SettingsData Value => Settings.Value;

        public void Load()
        {
            Settings.Load();
        }

        public void Save()
        {
            Settings.Save();
        }

        public void Clear()
        {
            Settings.Clear();
        }
    }
}
