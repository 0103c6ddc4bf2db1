/*
 * Binds the input settings' list of joystick positions and the current position to a
 * JoystickToggles control. Binding happens in Start and the same pair is unbound in OnDestroy, so
 * the control follows the settings only while this object lives.
 */
using Assets.Scripts.Model;
using Assets.Shared.Scripts;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Assets.Core.Scripts.Ui.Binding;
using Assets.Core.Extensions;

namespace Assets.Scripts.UI
{
    public class JoystickUI : MonoBehaviour
    {
        [SerializeField]
        JoystickToggles JoystickToggles;

        /// <summary>
        /// Cached in Start so that OnDestroy removes the bindings from the same manager instance
        /// that received them.
        /// </summary>
        InputSettingsManager manager;

        void Start()
        {
            manager = Settings.SettingsManager.Instance.InputSettingsManager;

            manager.JoystickList.BindProperty(JoystickToggles.As<JoystickPosition>().List);
            manager.Joystick.BindProperty(JoystickToggles.As<JoystickPosition>().Value);
        }

        void OnDestroy()
        {
            manager.JoystickList.RemoveBinding(JoystickToggles.As<JoystickPosition>().List);
            manager.Joystick.RemoveBinding(JoystickToggles.As<JoystickPosition>().Value);
        }
    }
}
