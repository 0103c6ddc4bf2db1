/*
 * Plain data holding user settings with defaults. It covers input and joystick placement per
 * player slot, gyro tuning, display, music, UI padding, and which player slots join each level
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Base.Scripts.input;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class SettingsData
    {
        /// <summary>
        /// One InputSetting per PlayerType value, eight in all, so a lookup by any slot succeeds
        /// from the start.
        /// </summary>
        public Dictionary<PlayerType, InputSetting> InputSettings =
            Enum.GetValues(typeof(PlayerType)).Cast<PlayerType>().ToDictionary(p => p, p => new InputSetting());
        public GyroSettings GyroSettings = new GyroSettings();
        public UiResolution CurrentResolution;
        public bool Fullscreen = true;
        public int CurrentQuality;
        public bool Vsync = true;
        public ScreenOrientation ScreenOrientation = ScreenOrientation.AutoRotation;
        public int fpsCap = 60;
        public MultiplayerCameraType MultiplayerCamera = MultiplayerCameraType.Splitscreen;
        public bool DebugStatsEnabled;
        public float UiPadding;
        public bool MusicEnabled = true;
        /// <summary>
        /// Default participants per level type: a single P1 for races and sandbox, and P1 against
        /// CPU1 in arenas. Only the three single flags have entries.
        /// </summary>
        public Dictionary<LevelType, PlayerType[]> PlayerSettings = new Dictionary<LevelType, PlayerType[]>
        {
            {LevelType.Race, new[] {PlayerType.P1}},
            {LevelType.Arena, new[] {PlayerType.P1, PlayerType.CPU1}},
            {LevelType.Sandbox, new[] {PlayerType.P1}}
        };
    }

    public class InputSetting
    {
        public InputDevice Current;
        public JoystickSettings JoystickSettings = new JoystickSettings();
    }

    public class JoystickSettings
    {
        public JoystickPosition Position = JoystickPosition.BottomLeft;
    }

    public class GyroSettings
    {
        public float Tilt;
        public float Sensitivity = 1f;
        public bool TriggerCalibration = true;
    }
}
