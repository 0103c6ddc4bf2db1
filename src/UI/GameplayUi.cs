/*
 * Binds the padding Switchbox to the gameplay settings manager's UI padding. Start gives it five
 * fixed choices from 0 to 0.2 and binds the chosen value, and OnDestroy removes that same binding.
 */
using Assets.Core.Scripts.Ui.Components;
using Assets.Scripts.Settings;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class GameplayUi : MonoBehaviour
    {
        public Switchbox Padding;

        GameplaySettingsManager manager;

        void Start()
        {
            manager = SettingsManager.Instance.GameplaySettingsManager;

            Padding.As<float>().List.Value = new[] { 0f, 0.05f, 0.1f, 0.15f, 0.2f };
            manager.UiPadding.BindProperty(Padding.As<float>().Value);
        }

        void OnDestroy()
        {
            manager.UiPadding.RemoveBinding(Padding.As<float>().Value);
        }
    }
}
