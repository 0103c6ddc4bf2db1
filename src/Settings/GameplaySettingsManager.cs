/*
 * Exposes the UI padding setting as a binding whose setter stores the value and saves settings
 * immediately.
 */
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.Model;

namespace Assets.Scripts.Settings
{
    public class GameplaySettingsManager
    {
        public GameplaySettingsManager(SettingsDataManager data)
        {
            UiPadding = new PropertyBinding<float>(() => data.Value.UiPadding, padding => {
                data.Value.UiPadding = padding;
                data.Save();
            }, true);
        }

        public PropertyBinding<float> UiPadding { get; }
    }
}
