/*
 * Connects the controls screen's five Switchbox widgets and Reset button to the input settings
 * manager. Start fills the tilt and sensitivity choice lists locally and binds the player, input
 * and mapping lists plus all five selected values to manager properties, then hooks Reset.
 * OnDestroy removes the same eight bindings pair by pair, so any binding added in Start needs its
 * RemoveBinding there too.
 */
using Assets.Base.Scripts.input;
using Assets.Core.Scripts.Ui.Components;
using Assets.Scripts.Model;
using Rewired;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class ControlsUi : MonoBehaviour
    {
        public Switchbox Players;
        public Switchbox Input;
        public Switchbox Tilt;
        public Switchbox Sensitivity;
        public Switchbox Mapping;
        public ButtonUi Reset;

        InputSettingsManager manager;

        void Start()
        {
            // Cached because OnDestroy must unbind from the same manager instance that Start bound
            // to.
            manager = Settings.SettingsManager.Instance.InputSettingsManager;

            // These two lists are fixed here rather than bound, so only the chosen value goes
            // through the manager.
            Tilt.As<float>().List.Value = new[] { 0f, 15f, 30f, 45f, 60f };
            Sensitivity.As<float>().List.Value = new[] { 0.5f, 0.75f, 1f, 1.5f, 2f };

            manager.PlayersList.BindProperty(Players.As<PlayerType>().List);
            manager.Players.BindProperty(Players.As<PlayerType>().Value);

            manager.InputList.BindProperty(Input.As<InputDevice>().List);
            manager.Input.BindProperty(Input.As<InputDevice>().Value);

            manager.DeviceTilt.BindProperty(Tilt.As<float>().Value);
            manager.Sensitivity.BindProperty(Sensitivity.As<float>().Value);

            manager.ControllerMappingList.BindProperty(Mapping.As<ActionElementMap>().List);
            manager.ControllerMapping.BindProperty(Mapping.As<ActionElementMap>().Value);

            Reset.OnSelected += () => manager.Reset.Value = null;
        }

        void OnDestroy()
        {
            manager.PlayersList.RemoveBinding(Players.As<PlayerType>().List);
            manager.Players.RemoveBinding(Players.As<PlayerType>().Value);

            manager.InputList.RemoveBinding(Input.As<InputDevice>().List);
            manager.Input.RemoveBinding(Input.As<InputDevice>().Value);

            manager.DeviceTilt.RemoveBinding(Tilt.As<float>().Value);
            manager.Sensitivity.RemoveBinding(Sensitivity.As<float>().Value);

            manager.ControllerMappingList.RemoveBinding(Mapping.As<ActionElementMap>().List);
            manager.ControllerMapping.RemoveBinding(Mapping.As<ActionElementMap>().Value);
        }
    }
}
