/*
 * Drives the settings screens and the UI scripts in the scenes with scripted Run commands, such as
 * clicks, keys held for a number of frames and frame waits. It then checks the text dump in
 * Screen, the data saved under "Settings", Rewired's keyboard maps and live engine state such as
 * ball velocity, mixer volume and VSync. Reboot restarts on the saved data to show that a choice
 * persists. Rewired maps survive between tests, so disposal restores the default keyboard maps
 * before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Model;
using Assets.Scripts.Optimization;
using Assets.Scripts.Settings.UI;
using Assets.Scripts.Sounds;
using Rewired;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Game.Tests
{
    // The option pages and the UI scripts the scenes place, driven as the player drives the host.
    public class Options : GameTest, IDisposable
    {
        // Rewired's players outlive a test: every keyboard gets its default keys back.
        void IDisposable.Dispose()
        {
            foreach (var player in ReInput.players.AllPlayers) player.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
            // An explicit interface member is not found by simple name, so this call does not
            // recurse; it runs the other Dispose in scope after the maps are restored.
            Dispose();
        }

        /// <summary>
        /// Reads the mixer's private "values" dictionary by reflection to get the current "Ambient
        /// Volume"; the music test expects 0 while music plays and -80 once it is muted.
        /// </summary>
        static float AmbientVolume => ((Dictionary<string, float>)typeof(AudioMixer).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(SoundManager.Instance.AmbientGroup.audioMixer))["Ambient Volume"];

        /// <summary>
        /// Gives the element names of every action on the player's keyboard map. Single throws
        /// unless the player has exactly one keyboard map.
        /// </summary>
        static IEnumerable<string> Keys(string player) => ReInput.players.GetPlayer(player).controllers.maps
            .GetMaps(ReInput.controllers.Keyboard).Single().AllMaps.Select(m => m.elementIdentifierName);

        /// <summary>
        /// Gives the z velocity of the ball's Rigidbody, which the straight-level tests read as
        /// proof that input moved the ball.
        /// </summary>
        static float Velocity => GameObject.Find("Player 1").GetComponent<Rigidbody>().velocity.z;

        [Fact]
        public void RemappedKeyDrivesTheBall()
        {
            Boot();
            // Clicking a mapping button selects it so that the next key pressed replaces its
            // binding; exactly one selected mapping line must exist, and it must be W.
            Run("click Settings", "frames 3", "click Controls", "frames 3", "click W");
            Assert.Equal("button Mapping(Clone) (selected) \"W\"", Assert.Single(Screen.Split('\n'), l => l.Contains("(selected)") && l.Contains("Mapping")));
            Run("key I 2");
            Assert.Contains("button Mapping(Clone) \"I\"", Screen);
            // W is gone from P1's map itself, not only from the button label.
            Assert.DoesNotContain("W", Keys("P1"));
            Run("click Back", "click Back");
            StartStraight();
            Run("key W 30");
            // Exactly zero: W no longer moves the ball at all.
            Assert.Equal(0f, Velocity);
            Run("key I 30");
            Assert.True(Velocity > 1);
        }

        [Fact]
        public void ChoosingP2SetsP2sDeviceAndRemapsOnlyP2sKeys()
        {
            Boot();
            // Picks P2 in the player list and steps its input device, then remaps P2's S to K.
            Run("click Settings", "frames 3", "click Controls", "frames 3", "click P2", "click Input Next", "click S", "key K 2");
            Assert.Contains("button Player(Clone) (selected) \"P2\"", Screen);
            Assert.Equal("Keyboard", Saved<SettingsData>("Settings").InputSettings[PlayerType.P2].Current.name);
            Assert.Contains("K", Keys("P2"));
            Assert.DoesNotContain("S", Keys("P2"));
            // P1 keeps S, so the remap touched only the selected player's map.
            Assert.Contains("S", Keys("P1"));
        }

        [Fact]
        public void TiltAndSensitivityAreSavedAndResetRestoresTheDefaults()
        {
            Boot();
            // One Next on each switch moves tilt from 0 to 15 and sensitivity from 1 to 1.5.
            // Corner 1 picks a joystick corner and W is remapped to I, so Reset Controls has four
            // changes to undo.
            Run("click Settings", "frames 3", "click Controls", "frames 3", "click Tilt Next", "click Sensitivity Next",
                "click Corner 1", "click W", "key I 2");
            var saved = Saved<SettingsData>("Settings");
            Assert.Equal(15f, saved.GyroSettings.Tilt);
            Assert.Equal(1.5f, saved.GyroSettings.Sensitivity);
            Run("click Reset Controls", "frames 2");
            saved = Saved<SettingsData>("Settings");
            Assert.Equal(0f, saved.GyroSettings.Tilt);
            Assert.Equal(1f, saved.GyroSettings.Sensitivity);
            Assert.Equal(JoystickPosition.BottomLeft, saved.InputSettings[PlayerType.P1].JoystickSettings.Position);
            Assert.Equal("Keyboard", saved.InputSettings[PlayerType.P1].Current.name);
            Assert.Contains("W", Keys("P1"));
            // Takes one snapshot so that the three checks read the same dump.
            var screen = Screen;
            Assert.Contains("switch Tilt \"0\"", screen);
            Assert.Contains("switch Sensitivity \"1\"", screen);
            Assert.Contains("button Mapping(Clone) \"W\"", screen);
        }

        // Reset Settings clears the data, so P1 has no input device until the players list picks one again.
        [Fact]
        public void ResetSettingsClosesItsDialogAndTurnsVSyncOnAgain()
        {
            Boot();
            Run("click Settings", "frames 3", "click Video", "frames 3", "click VSync", "click Back");
            Assert.Equal(0, QualitySettings.vSyncCount);
            // Action2 answers the confirmation dialog; afterwards the dialog must be closed and no
            // exception logged.
            Run("click Reset", "frames 3", "click Reset Settings", "frames 3", "click Action2", "frames 3");
            Assert.DoesNotContain("Exception", Log.ToString());
            Assert.DoesNotContain("Dialog(Clone)", Screen);
            Assert.True(VideoSettingsManager.Instance.VSync.Value);
            Assert.Equal(1, QualitySettings.vSyncCount);
            Assert.Equal("Keyboard", Saved<SettingsData>("Settings").InputSettings[PlayerType.P1].Current.name);
            Run("click Back", "click Controls", "frames 3");
            Assert.Contains("switch Input \"KEYBOARD\"", Screen);
            // Reboot shows that the restored VSync was saved, not only applied to QualitySettings.
            Reboot();
            Assert.True(Saved<SettingsData>("Settings").Vsync);
            Assert.Equal(1, QualitySettings.vSyncCount);
        }

        [Fact]
        public void MusicToggleMutesTheMixerAndTheNextRunStartsMuted()
        {
            Boot();
            Assert.Equal(0f, AmbientVolume);
            Run("click Settings", "frames 3", "click Audio", "frames 3", "click Music", "frames 2");
            Assert.Equal(-80f, AmbientVolume);
            Assert.False(Saved<SettingsData>("Settings").MusicEnabled);
            // After a restart, the mute comes from the saved settings before any menu is opened.
            Reboot();
            Assert.Equal(-80f, AmbientVolume);
            Run("click Settings", "frames 3", "click Audio", "frames 3");
            Assert.Contains("toggle Music off", Screen);
        }

        [Fact]
        public void HudPaddingMovesTheActionButtons()
        {
            Boot();
            // Two Padding Next steps give a saved UiPadding of 0.1.
            Run("click Settings", "frames 3", "click HUD", "frames 3", "click Padding Next", "click Padding Next", "click Back", "click Back");
            Assert.Equal(0.1f, Saved<SettingsData>("Settings").UiPadding);
            StartStraight();
            Run("touch \"Player 1\" End", "frames 240");
            var screen = Screen;
            // The two action panels move inward by the same 96 units, in mirror image.
            Assert.Contains("panel Left Actions at (96, 0, 0)", screen);
            Assert.Contains("panel Right Actions at (-96, 0, 0)", screen);
            Assert.Equal("Left Actions", GameObject.Find("ActionLeft").transform.parent.name);
        }

        [Fact]
        public void PlacedUiScriptsRunWithoutException()
        {
            Boot();
            // Screen here is the test's text dump, so the engine class needs its full name; a
            // 1080-pixel-high screen, for example, gives a plane distance of 5.4.
            Assert.Equal(UnityEngine.Screen.height / 200f, GameObject.Find("Menu").GetComponent<Canvas>().planeDistance);
            Run("click Settings", "frames 3", "click Controls", "frames 3", "click Info", "frames 2");
            Assert.Contains("\"KEY MAPPING\"", Screen);
            Run("click Action1", "click Back", "click Back", "click Play", "click Campaign", "frames 3", "click BASICS", "frames 3");
            var cards = GameObject.Find("Level Cards").transform;
            // The first level card pivots at its top-left corner, and the next card lies to its
            // right.
            Assert.Equal(new Vector2(0, 1), cards.GetChild(0).GetComponent<RectTransform>().pivot);
            Assert.True(cards.GetChild(1).localPosition.x > cards.GetChild(0).localPosition.x);
            Run("click STRAIGHT", "frames 500");
            Assert.Equal(0.5f, GameObject.Find("Game").GetComponent<Canvas>().scaleFactor);
            Assert.Equal(Vector3.zero, GameObject.Find("Star").transform.localScale);
            Run("key W 30");
            var ball = GameObject.Find("Player 1").transform;
            var circle = ball.GetComponentInChildren<UserInputCircle>().transform;
            // Holding W draws the input circle below the ball, with an indicator of non-zero
            // width.
            Assert.True(circle.position.y < ball.position.y);
            Assert.True(circle.GetChild(0).GetComponent<RectTransform>().sizeDelta.x > 0);
            Run("quit");
            Assert.DoesNotContain("Exception", Log.ToString());
        }
    }
}
