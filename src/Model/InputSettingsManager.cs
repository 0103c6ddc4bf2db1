/*
 * Manages each player's input settings for a settings screen, exposing UI-bindable properties
 * backed by the persisted settings store and Rewired. OnAwake builds the bindings and links them
 * with DependsOn in a chain: Reset, PlayersList, Players, InputList, Input, and then the joystick
 * and controller-mapping bindings. CurrentPlayer is shared state that decides which player's
 * settings and which Rewired player every binding reads and writes. Update does the rebinding:
 * once a mapping is selected through ControllerMapping, the next element pressed on the current
 * controller replaces that mapping.
 */
using Assets.Base.Scripts.input;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Ui.Binding;
using Rewired;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Controller = Rewired.Controller;
using Joystick = Rewired.Joystick;
using SystemInfo = UnityEngine.SystemInfo;

namespace Assets.Scripts.Model {
    public class InputSettingsManager : Singleton<InputSettingsManager> {
        /// <summary>
        /// Fallback device, added only when no other controller is available, so the device list is
        /// never empty.
        /// </summary>
        public CustomController NoneController;
        public CustomController JoystickController;
        public CustomController GyroController;
        /// <summary>
        /// Unlike the custom controllers, this has no fallback and stays null when Rewired has no
        /// controller named "Keyboard".
        /// </summary>
        public Rewired.Keyboard Keyboard;

        private SettingsDataManager    settingsManager;
        /// <summary>
        /// Starts as P1 and is changed only through the Players binding; InputPlayer, InputDevice,
        /// Joystick and Reset all key off it.
        /// </summary>
        private PlayerType             CurrentPlayer = PlayerType.P1;

        /// <summary>
        /// Bound so that player can press a button to reset their settings to the defaults.
        /// </summary>
        public PropertyBinding<object> Reset { get;
            private set; }

        public PropertyBinding<InputDevice> Input { get;
            private set; }

        public PropertyBinding<IEnumerable<InputDevice>> InputList { get;
            private set; }

        public PropertyBinding<float> DeviceTilt { get;
            private set; }

        public PropertyBinding<float> Sensitivity { get;
            private set; }

        public PropertyBinding<JoystickPosition> Joystick { get;
            private set; }

        public PropertyBinding<IEnumerable<JoystickPosition>> JoystickList { get;
            private set; }

        public PropertyBinding<PlayerType> Players { get;
            private set; }

        public PropertyBinding<IEnumerable<PlayerType>> PlayersList { get;
            private set; }

        /// <summary>
        /// Getter needs to return an ActionElementMap matching the last pressed button on the selected controller
        /// Should be null if not defined
        /// </summary>
        public PropertyBinding<ActionElementMap> ControllerMapping { get;
            private set; }

        /// <summary>
        /// enumerates possible inputs for the given controller.
        /// </summary>
        public PropertyBinding<IEnumerable<ActionElementMap>> ControllerMappingList { get;
            private set; }

        protected override void OnAwake() {
            // Must be assigned before any binding is built, since every getter and setter below
            // reads settingsManager.
            settingsManager = Singleton<DataLayer>.Instance.SettingsDataManager;

            // Reuses a controller already named "None", otherwise creates custom controller 0;
            // Gyro and Joystick follow the same pattern with indices 1 and 2.
            NoneController     = (CustomController) ReInput.controllers.Controllers.FirstOrDefault(c => c.name == "None")
                                                    ?? ReInput.controllers.CreateCustomController(0);
            GyroController     = (CustomController) ReInput.controllers.Controllers.FirstOrDefault(c => c.name == "Gyro")
                                                    ?? ReInput.controllers.CreateCustomController(1);
            JoystickController = (CustomController) ReInput.controllers.Controllers.FirstOrDefault(c => c.name == "Joystick")
                                                    ?? ReInput.controllers.CreateCustomController(2);
            Keyboard           = (Rewired.Keyboard) ReInput.controllers.Controllers.FirstOrDefault(c => c.name == "Keyboard");

            // The getter always yields null, so this acts as a trigger. The setter replaces the
            // current player's input settings and the shared gyro settings with defaults, then
            // reloads Rewired's default maps and saves.
            Reset = new PropertyBinding<object>(() => null, value => {
                settingsManager.Value.InputSettings[CurrentPlayer] = new InputSetting();
                settingsManager.Value.GyroSettings                 = new GyroSettings();
                // Reassigning to itself runs the PlayersList setter, which gives the just-reset
                // player a valid controller again.
                PlayersList.Value = PlayersList.Value;
                InputPlayer.controllers.maps.LoadDefaultMaps(InputDevice.type.Value);
                ReInput.userDataStore.Save();
            }, true);

            // The getter yields each human player's type. The setter checks each player's stored
            // device and attaches it, as the only controller, to the Rewired player of the same
            // name.
            PlayersList = new PropertyBinding<IEnumerable<PlayerType>>(
                () => Singleton<DataLayer>.Instance.Players.HumanPlayers.Select(p => p.PlayerType),
                values => {
                    foreach (var playerType in values) {
                        // First() below cannot fail, because getAvailableControllers adds
                        // NoneController whenever nothing else is found.
                        var controllers    = getAvailableControllers().ToList();
                        var currentSetting = settingsManager.Value.InputSettings[playerType];
                        // A stored device that is no longer available, such as an unplugged
                        // gamepad, is swapped for the first available one and saved.
                        if (!controllers.Contains(currentSetting.Current)) {
                            currentSetting.Current = controllers.First();
                            settingsManager.Save();
                        }

                        // Rewired players are looked up by the enum's name, so PlayerType.P1 maps
                        // to the player named "P1".
                        var player = ReInput.players.GetPlayer(playerType.ToString());
                        // Clearing first ensures the player ends up holding exactly one
                        // controller.
                        player.controllers.ClearAllControllers();
                        player.controllers.AddController(currentSetting.Current.type.Value, currentSetting.Current.id, false);
                    }
                }, true);
            
            // Runs the setter once at startup, so stored device assignments reach the Rewired
            // players before any UI interaction.
            PlayersList.Value = PlayersList.Value;
            PlayersList.DependsOn(Reset);
            
            // Selecting a player only changes CurrentPlayer; bindings that depend on Players then
            // read that player's data.
            Players = new PropertyBinding<PlayerType>(() => CurrentPlayer, player => {
                CurrentPlayer = player;
                settingsManager.Save();
            }, true);
            Players.DependsOn(PlayersList);

            //---- Input

            InputList = new PropertyBinding<IEnumerable<InputDevice>>(getAvailableControllers, values => { }, true);

            // The getter falls back to the first available device when the stored one is gone,
            // without saving that choice. The setter stores the device, makes it the current
            // player's only controller, and saves both Rewired data and settings.
            Input = new PropertyBinding<InputDevice>(
                () => InputList.Value.Contains(InputDevice) ? InputDevice : InputList.Value.FirstOrDefault(),
                input => {
                    InputDevice             = input;
                    InputPlayer.controllers.ClearAllControllers();
                    InputPlayer.controllers.AddController(input.type.Value, input.id, false);
                    ReInput.userDataStore.Save();
                    settingsManager.Save();
                }, true);
            InputList.DependsOn(Players);
            Input.DependsOn(InputList);

            // InputList's own setter does nothing, so these self-assignments on hot-plug rely only
            // on PropertyBinding's handling of the assignment.
            ReInput.ControllerConnectedEvent += args => InputList.Value = InputList.Value;
            ReInput.ControllerDisconnectedEvent += args => InputList.Value = InputList.Value;

            //---- Tilt

            DeviceTilt = new PropertyBinding<float>(() => settingsManager.Value.GyroSettings.Tilt,
                                                    tilt => {
                                                        // Tilt and sensitivity live in GyroSettings, which
                                                        // is not indexed by player, so every player shares
                                                        // them.
                                                        settingsManager.Value.GyroSettings.Tilt = tilt;
                                                        settingsManager.Save();
                                                    }, true);
            DeviceTilt.DependsOn(Players);

            Sensitivity = new PropertyBinding<float>(() => settingsManager.Value.GyroSettings.Sensitivity,
                                                     sens => {
                                                         settingsManager.Value.GyroSettings.Sensitivity = sens;
                                                         settingsManager.Save();
                                                     }, true);
            Sensitivity.DependsOn(Players);

            //---- Joystick

            JoystickList = new PropertyBinding<IEnumerable<JoystickPosition>>(() => {
                                                                                  // A fixed set of four corners; the paired setter
                                                                                  // ignores assignments.
                                                                                  return new List<JoystickPosition> {
                                                                                                                        JoystickPosition.TopLeft,
                                                                                                                        JoystickPosition.TopRight,
                                                                                                                        JoystickPosition.BottomLeft,
                                                                                                                        JoystickPosition.BottomRight
                                                                                                                    };
                                                                              }, positions => { }, true);

            // The joystick position is stored per player, under the current player's InputSetting.
            Joystick = new PropertyBinding<JoystickPosition>(() => settingsManager.Value.InputSettings[CurrentPlayer].JoystickSettings.Position,
                                                             joystickPosition => {
                                                                 settingsManager.Value.InputSettings[CurrentPlayer].JoystickSettings.Position =
                                                                     joystickPosition;
                                                                 settingsManager.Save();
                                                             }, true);
            JoystickList.DependsOn(Input);
            Joystick.DependsOn(JoystickList);

            //---- Controller

            ActionElementMap currentMap = null;

            // Lists the elements of the current controller's first map, ordered by actionId, or an
            // empty list when there is no map. Any assignment to the list clears the selected
            // mapping.
            ControllerMappingList = new PropertyBinding<IEnumerable<ActionElementMap>>(
                () => InputPlayer.controllers.maps.GetMaps(Controller)
                                 .FirstOrDefault()
                                ?.AllMaps?.OrderBy(m => m.actionId)
                 ?? Enumerable.Empty<ActionElementMap>(),
                values => currentMap = null, true);

            // currentMap is a local captured by both bindings, so only a reassignment of
            // ControllerMappingList resets it.
            ControllerMapping = new PropertyBinding<ActionElementMap>(() => currentMap, val => currentMap = val, true);

            ControllerMappingList.DependsOn(Input);
            ControllerMapping.DependsOn(ControllerMappingList);
        }

        /// <summary>
        /// The order matters because fallbacks pick the first entry. For example, a handheld with
        /// an accelerometer and no gamepads yields [Gyro, Joystick], and a desktop without an
        /// accelerometer but with one gamepad yields [Keyboard, gamepad].
        /// </summary>
        private List<InputDevice> getAvailableControllers() {
            var controllerList = new List<Controller>();
            if (Accelerometer.IsSupported)
                controllerList.Add(GyroController);
            if (SystemInfo.deviceType == UnityEngine.DeviceType.Desktop)
                controllerList.Add(Keyboard);
            if (SystemInfo.deviceType == UnityEngine.DeviceType.Handheld)
                controllerList.Add(JoystickController);

            // Adds every joystick Rewired currently reports, after the built-in devices.
            controllerList.AddRange(
                ReInput.controllers.Controllers.Where(c => c.type == ControllerType.Joystick));

            // Guarantees a non-empty result, which PlayersList relies on when it calls First().
            if (controllerList.Empty())
                controllerList.Add(NoneController);
            return controllerList.Select(CreateInputDevice).ToList();
        }

        /// <summary>
        /// Uses Re-Inputs naming of <see cref="Controller">Controllers</see> if not we check <see cref="DataLayer.InputDevices">
        /// a static map of known controllers</see> and <see cref="Joystick">Joysticks</see>.
        /// </summary>
        private InputDevice CreateInputDevice(Controller controller) {
            // Non-joystick devices keep Rewired's name and an empty guid. Joysticks are looked up
            // by hardware type guid in DataLayer.InputDevices, falling back to Rewired's name.
            var name = controller.name;
            var guid = string.Empty;
            if (controller is Joystick) {
                guid = ((Joystick) controller).hardwareTypeGuid.ToString();
                name = Singleton<DataLayer>.Instance.InputDevices.ContainsKey(guid)
                           ? Singleton<DataLayer>.Instance.InputDevices[guid]
                           : controller.name;
            }

            return new InputDevice(name, controller.type, controller.id, guid);
        }

        /// <summary>
        /// Grabs the current <see cref="InputDevice">controller</see> for the players <see cref="Player">id</see>
        /// </summary>
        private Controller Controller {
            // Resolves the stored device's type and id against the current Rewired player's
            // attached controllers.
            get { return InputPlayer.controllers.GetController(InputDevice.type.Value, InputDevice.id); }
        }

        private Rewired.Player InputPlayer {
            get { return ReInput.players.GetPlayer(CurrentPlayer.ToString()); }
        }

        private InputDevice InputDevice {
            get { return settingsManager.Value.InputSettings[CurrentPlayer].Current; }
            set { settingsManager.Value.InputSettings[CurrentPlayer].Current = value; }
        }

        private void Update() {
            // Skips polling entirely while the current player has no stored device.
            if (InputDevice == null) return;

            // Polls for the first element that went down on the current controller.
            var pollingInfo = Controller.PollForFirstElementDown();
            // Rebinding happens only while a mapping is selected; presses made with nothing
            // selected are ignored.
            if (pollingInfo.success && ControllerMapping.Value != null) {
                // The pressed element supplies the element type, identifier and key. The selected
                // map supplies the action, axis range, modifiers, contribution, inversion and its
                // id, so the existing entry is replaced rather than a new one added.
                var replacement = new ElementAssignment(
                    Controller.type, pollingInfo.elementType, pollingInfo.elementIdentifierId,
                    ControllerMapping.Value.axisRange, pollingInfo.keyboardKey, ControllerMapping.Value.modifierKeyFlags,
                    ControllerMapping.Value.actionId, ControllerMapping.Value.axisContribution, ControllerMapping.Value.invert,
                    ControllerMapping.Value.id
                );

                var maps = InputPlayer.controllers.maps.GetMaps(Controller);
                // Only the first map is edited, the same one ControllerMappingList displays.
                maps.First().ReplaceElementMap(replacement);
                // Clearing the selection stops the next press from rebinding again. The list
                // reassignment below also resets currentMap through its setter.
                ControllerMapping.Value = null;
                ControllerMappingList.Value = ControllerMappingList.Value;

                // Persists the rebinding through Rewired's user data store.
                ReInput.userDataStore.Save();
            }
        }
    }
}
