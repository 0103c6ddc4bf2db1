using System;
using System.IO;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Logic;
using Assets.Scripts.Model;
using Assets.Scripts.Settings;
using Assets.Scripts.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test: a fresh GAME_DATA folder, the engine and the game's statics reset, the host's scenes registered.
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// Each test gets a unique folder, so levels and prefs never carry over from another test.
        /// </summary>
        protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        protected readonly StringWriter Log = new StringWriter();

        protected GameTest()
        {
            Directory.CreateDirectory(Path.Combine(Data, "Levels"));
            // The environment variable and the error stream belong to the whole process. Tests run
            // one at a time (the assembly disables parallel runs), so each test may take them
            // over.
            Environment.SetEnvironmentVariable("GAME_DATA", Data);
            // Errors the game writes go to Log, which tests search for exception names.
            Console.SetError(Log);
            // Reset comes first, so Setup registers the host's scenes on the state this test
            // starts from.
            Reset();
            Host.Game.Setup();
        }

        static void Reset()
        {
            Engine.Reset();
            LevelLoader.LoadedLevel = null;
            GameManager.CurrentGameplaySettings = null;
            MainMenu.lastProgress = MainMenu.currentProgress = null;
            // The private static field is cleared by reflection, so no SettingsManager survives
            // from an earlier test or session.
            typeof(SettingsManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        // Starts the game as the host does and waits for the main menu; Reboot keeps GAME_DATA (a new session).
        protected void Boot()
        {
            Host.Game.Start();
            Engine.Frames(30);
        }

        protected void Reboot()
        {
            Reset();
            Boot();
        }

        /// <summary>
        /// Commands run in order. The returned text is what they printed.
        /// </summary>
        protected string Run(params string[] commands)
        {
            var output = new StringWriter();
            foreach (var command in commands) Host.Game.Run(command, output);
            return output.ToString();
        }

        protected string Screen => Run("screen");
        protected static CampaignManager Campaign => DataLayer.Instance.CampaignManager;
        protected static LevelChapterResult Result(string level) => Campaign.Progress.getLevel(level);
        protected static State RaceState => UnityEngine.Object.FindObjectOfType<LifecycleStateMachine>().machine.State;

        // What the game wrote under a PlayerPrefs key, read back from the file.
        protected T Saved<T>(string key) =>
            JsonConvert.DeserializeObject<T>((string)JObject.Parse(File.ReadAllText(Path.Combine(Data, "prefs.json")))[key], Data<T>.JsonSettings);

        protected void WriteLevel(string name, string from = "Straight")
        {
            var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", from + ".json"));
            // Every quoted "Straight" in the JSON becomes "Custom", including any other field with
            // exactly that value.
            File.WriteAllText(Path.Combine(Data, "Levels", name + ".json"), json.Replace("\"" + from + "\"", "\"" + name + "\""));
        }

        // Opens the first campaign level from the menu and waits for the countdown to end.
        protected void StartStraight()
        {
            Run("click Play", "click Campaign", "frames 3", "click BASICS", "frames 3", "click STRAIGHT", "frames 500");
        }

        public void Dispose()
        {
            // Statics are reset again on the way out, so nothing reaches the next test even if it
            // skips the constructor's order.
            Reset();
            // A file still held open leaves the folder behind instead of failing the test.
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}
