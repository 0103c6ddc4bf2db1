/*
 * Covers the game's features one test at a time. Each test inherits a fresh GAME_DATA folder and
 * reset statics from GameTest, boots as the host does and drives it with Run commands. It then
 * checks the active scene, the game's singletons, the Screen dump, the redirected error log and
 * what was written to prefs.json, read back through Saved. Several tests share StartStraight,
 * which opens the first campaign level and waits out its countdown, and some seed progress
 * directly through Campaign.SaveTime instead of racing.
 */
using System.IO;
using System.Linq;
using Assets.Base.Scripts;
using Assets.Scripts;
using Assets.Scripts.Ads;
using Assets.Scripts.Builder;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Logic;
using Assets.Scripts.Model;
using Assets.Scripts.Optimization;
using Assets.Scripts.UI.Navigation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // One test per job, driven as the player drives the host.
    public class Jobs : GameTest
    {
        [Fact]
        public void BootLoadsDataAndShowsMainMenu()
        {
            // After booting, the Menu scene is active while the Sandbox level is the one loaded
            // behind it.
            Boot();
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Equal("Sandbox", LevelLoader.LoadedLevel);
            Assert.Equal(new[] { "Basics", "Obstacles" }, Campaign.Campaign.Chapters.Select(c => c.Name));
            Assert.Equal(ActorType.CPU, DataLayer.Instance.Players.AllPlayers[PlayerType.CPU1].ActorType);
            Assert.Contains("Ring", DataLayer.Instance.LevelsData.Levels);
            // Straight's unlock is already written to prefs.json on the first boot, before any
            // race.
            Assert.True(Saved<CampaignProgress>("CampaignProgress").getLevel("Straight").Unlocked);
            Assert.Contains("button Play \"PLAY\"", Screen);
        }

        // The loading screen takes the clicks while it shows and lets them through once hidden.
        [Fact]
        public void LoadingScreenBlocksClicksOnlyWhileShown()
        {
            Boot();
            // The loading screen's background Image blocks clicks through its raycastTarget flag.
            var background = GameObject.Find("Loading Background").GetComponent<UnityEngine.UI.Image>();
            Assert.False(background.raycastTarget);
            Run("click Play", "click Campaign", "frames 3", "click BASICS", "frames 3", "click STRAIGHT");
            // Checked right after clicking STRAIGHT, before any frame has run, while the loading
            // screen is up.
            Assert.True(background.raycastTarget);
            // Thirty frames are enough for the loading screen to hide again.
            Run("frames 30");
            Assert.False(background.raycastTarget);
        }

        [Fact]
        public void MenuNavigatesAndGoesBack()
        {
            Boot();
            Run("click Play", "click Campaign", "frames 3");
            // NavUrl is the menu path joined by slashes, so two Back clicks return to the empty
            // root path.
            Assert.Equal("Play/Chapters", NavManager.Instance.NavUrl);
            Assert.Contains("\"BASICS\"", Screen);
            Run("click Back", "click Back");
            Assert.Equal("", NavManager.Instance.NavUrl);
            Assert.Contains("button Play \"PLAY\"", Screen);
            Assert.DoesNotContain("BASICS", Screen);
        }

        [Fact]
        public void ChaptersAndLevelsShowLocksAndMedals()
        {
            Boot();
            Run("click Play", "click Campaign", "frames 3");
            // On fresh data the second chapter shows as locked.
            Assert.Contains("\"OBSTACLES\" \"LOCKED\"", Screen);
            // SaveTime records results directly without racing: 25 seconds for Straight and 45 for
            // Turns.
            Campaign.SaveTime(Campaign.Campaign.byName("Straight"), 25);
            Campaign.SaveTime(Campaign.Campaign.byName("Turns"), 45);
            // Reloading the menu makes it rebuild its chapter and level cards from the new
            // progress.
            LevelLoader.Instance.LoadMenu();
            Run("frames 30", "click Play", "click Campaign", "frames 60");
            var chapters = Screen;
            Assert.DoesNotContain("LOCKED", chapters);
            // With those times, the chapter card shows the silver colour #C0C0C0.
            Assert.Contains("Medal #C0C0C0", chapters.Split('\n').Single(l => l.Contains("\"BASICS\"")));
            Run("click BASICS", "frames 60");
            var levels = Screen.Split('\n');
            // Straight's card shows the gold colour #FFD700 and Turns' card the bronze colour
            // #CD7F32.
            Assert.Contains("#FFD700", levels.Single(l => l.Contains("\"STRAIGHT\"")));
            Assert.Contains("#CD7F32", levels.Single(l => l.Contains("\"TURNS\"")));
        }

        [Fact]
        public void CampaignLevelWonSavesTimeMedalAndUnlocksNext()
        {
            Boot();
            StartStraight();
            // Touching the End block finishes the race at once, without driving the ball there.
            Run("touch \"Player 1\" End", "frames 10");
            Assert.Equal(State.Win, RaceState);
            var saved = Saved<CampaignProgress>("CampaignProgress");
            var straight = saved.getLevel("Straight");
            // Time is in seconds; on a first win the personal best equals it, and the time earns
            // gold.
            Assert.InRange(straight.Time.Value, 1f, 5f);
            Assert.Equal(straight.Time, straight.PersonalBest);
            Assert.Equal(MedalType.Gold, straight.Medal);
            Assert.True(saved.getLevel("Turns").Unlocked);
            // The win also unlocks Turns and gives it a bonus, which the test expects between 55
            // and 59.
            Assert.InRange(saved.getLevel("Turns").Bonus.Value, 55f, 59f);
            // UnlockedLevels is a separate prefs key from CampaignProgress and is also updated.
            Assert.True(Saved<System.Collections.Generic.Dictionary<string, bool>>("UnlockedLevels")["Straight"]);
            Assert.Contains("\"Race Time\"", Screen);
        }

        [Fact]
        public void CampaignLevelLostByTimeout()
        {
            Boot();
            StartStraight();
            // With no input for 3600 frames the race times out into Failed; no time is kept and
            // Turns stays locked.
            Run("frames 3600");
            Assert.Equal(State.Failed, RaceState);
            Assert.Null(Result("Straight").Time);
            Assert.False(Saved<CampaignProgress>("CampaignProgress").getLevel("Turns").Unlocked);
            Assert.Contains("\"RACE FAILED\"", Screen);
        }

        [Fact]
        public void PracticeKeepsPersonalBestOnly()
        {
            Boot();
            // Giving Straight a recorded time beforehand makes the later run a Practice, as the
            // next assertion checks.
            Campaign.SaveTime(Campaign.Campaign.byName("Straight"), 20);
            StartStraight();
            Assert.Equal(GameplayType.Practice, GameManager.CurrentGameplaySettings.Type);
            Run("touch \"Player 1\" End", "frames 10");
            var straight = Saved<CampaignProgress>("CampaignProgress").getLevel("Straight");
            Assert.InRange(straight.PersonalBest.Value, 1f, 5f);
            // A practice win replaces only the personal best; the recorded campaign time stays at
            // 20.
            Assert.Equal(20f, straight.Time);
        }

        [Fact]
        public void CustomRaceOnUserLevel()
        {
            // Copies the shipped Straight level into the data folder as the user level "Custom".
            WriteLevel("Custom");
            Boot();
            Run("click Play", "click Practice", "frames 3", "click CUSTOM", "frames 500");
            Assert.Equal(GameplayType.CustomRace, GameManager.CurrentGameplaySettings.Type);
            Run("touch \"Player 1\" End", "frames 60");
            Assert.Equal(State.Win, RaceState);
            Assert.Contains("\"RACE FINISHED\"", Screen);
            // A custom race on the copy records nothing for the campaign level it was copied from.
            Assert.Null(Result("Straight").Time);
        }

        [Fact]
        public void ArenaSpawnsPlayersAndScores()
        {
            Boot();
            Run("click Play", "click Multiplayer", "frames 3", "click RING", "frames 400");
            var screen = Screen;
            Assert.Contains("ball Player 1", screen);
            Assert.Contains("ball Computer 1", screen);
            // Touching Computer 1 before killing it lets the kill score for Player 1, whose P1
            // counter then reads 1.
            Run("touch \"Player 1\" \"Computer 1\"");
            var p2 = GameObject.Find("Computer 1");
            p2.GetComponent<GameEntity>().Kill();
            // After 150 frames the killed computer player is alive again and above a height of 5.
            Run("frames 150");
            Assert.Contains("image P1 #FF5252 \"1\"", Screen);
            Assert.True(p2.GetComponent<GameEntity>().Alive);
            Assert.True(p2.transform.position.y > 5);
        }

        [Fact]
        public void BuilderCreatesSavesRenamesAndDeletesLevel()
        {
            Boot();
            // A new level is saved as Level.json, with its blocks in the order they were added.
            Run("click Build", "frames 5", "click New", "frames 3", "click Add Start", "click Add Floor", "click Save", "frames 5");
            var file = Path.Combine(Data, "Levels", "Level.json");
            Assert.True(File.Exists(file));
            var saved = DataLayer.Instance.LevelsData.LoadLevel("Level");
            Assert.Equal(new[] { "Start", "Floor" }, saved.BlockGroups["root"].AllChildren.Select(n => n.Item.ID));
            Run("click Edit", "frames 3", "type Name MyTrack", "click Close", "frames 3");
            // Renaming through Edit moves the save: the old file is gone and the level loads under
            // its new name.
            Assert.False(File.Exists(file));
            Assert.Equal("MyTrack", DataLayer.Instance.LevelsData.LoadLevel("MyTrack").Name);
            // Delete removes both the file and the entry in the levels list.
            Run("click Delete", "frames 3");
            Assert.False(File.Exists(Path.Combine(Data, "Levels", "MyTrack.json")));
            Assert.DoesNotContain("MyTrack", DataLayer.Instance.LevelsData.Levels);
        }

        [Fact]
        public void ProceduralBlockMeshFollowsItsAttributes()
        {
            Boot();
            Run("click Build", "frames 5", "click New", "frames 3", "click Add ProceduralBlock", "frames 2",
                "type height 2", "type slope 1", "frames 2");
            var block = BuilderManager.Instance.SelectedPrefab.Value;
            // With height 2 and slope 1 the test expects a mesh 3 high, and a MeshCollider on the
            // sloped shape.
            Assert.Equal(new Vector3(1, 3, 1), block.GetComponent<MeshFilter>().sharedMesh.bounds.size);
            Assert.NotNull(block.GetComponent<MeshCollider>());
            var node = BuilderManager.Instance.Serializer.GetNodes(BuilderManager.Instance.gameObject);
            // Attributes are serialized as strings, so the height is stored as "2".
            Assert.Equal("2", node.AllChildren.Single().Item.Attributes["height"]);
            Run("type slope 0", "frames 2");
            var box = block.GetComponent<BoxCollider>();
            // At slope 0 the block uses a BoxCollider whose box matches the mesh bounds exactly.
            Assert.Equal(block.GetComponent<MeshFilter>().sharedMesh.bounds, new Bounds(box.center, box.size));
        }

        [Fact]
        public void OptionsAreSavedAndReadBack()
        {
            Boot();
            // "Quality Next" moves to quality index 1, VSync is toggled off and "Corner 2" places
            // the joystick top right.
            Run("click Settings", "frames 3", "click Video", "frames 3", "click Quality Next", "click VSync", "click Back",
                "click Controls", "frames 3", "click Corner 2", "click Back", "click Back");
            StartStraight();
            // Music is switched off from the pause menu during a race, not from the settings
            // screen.
            Run("click Pause", "frames 2", "click Music", "frames 2");
            var saved = Saved<SettingsData>("Settings");
            Assert.Equal(1, saved.CurrentQuality);
            Assert.False(saved.Vsync);
            Assert.Equal(JoystickPosition.TopRight, saved.InputSettings[PlayerType.P1].JoystickSettings.Position);
            Assert.False(saved.MusicEnabled);
            // Reboot resets the statics but keeps GAME_DATA, so the values below are read back
            // from prefs.json.
            Reboot();
            Assert.False(VideoSettingsManager.Instance.VSync.Value);
            // Quality index 1 reads back under the name "LOW".
            Assert.Equal("LOW", VideoSettingsManager.Instance.Quality.Value);
            Assert.False(DataLayer.Instance.SettingsDataManager.Value.MusicEnabled);
        }

        [Fact]
        public void ResetProgressClearsCampaign()
        {
            Boot();
            Campaign.SaveTime(Campaign.Campaign.byName("Straight"), 20);
            // The test expects Straight's time cleared, Turns relocked, Straight's UnlockedLevels
            // entry false and the Menu scene back.
            Run("click Settings", "frames 3", "click Reset", "frames 3", "click Delete Progress", "frames 3", "click Action2", "frames 30");
            Assert.Null(Saved<CampaignProgress>("CampaignProgress").getLevel("Straight").Time);
            Assert.False(Saved<CampaignProgress>("CampaignProgress").getLevel("Turns").Unlocked);
            Assert.False(Saved<System.Collections.Generic.Dictionary<string, bool>>("UnlockedLevels")["Straight"]);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void QuickMenuPausesResumesAndExits()
        {
            Boot();
            StartStraight();
            Run("click Pause", "frames 2");
            // Pausing opens the "Options" path; Resume returns to the empty path and the Restart
            // button is gone.
            Assert.Equal("Options", NavManager.Instance.NavUrl);
            Assert.Contains("button Restart", Screen);
            Run("click Resume", "frames 2");
            Assert.Equal("", NavManager.Instance.NavUrl);
            Assert.DoesNotContain("button Restart", Screen);
            // Exit returns to the Menu scene with Sandbox loaded again, as after a boot.
            Run("click Pause", "frames 2", "click Exit", "frames 30");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Equal("Sandbox", LevelLoader.LoadedLevel);
        }

        [Fact]
        public void DebugConsoleLoadsSandbox()
        {
            Boot();
            StartStraight();
            // The SANDBOX button is clicked during the race and loads the Sandbox level into the
            // Game scene at its Start state.
            Run("click SANDBOX", "frames 30");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal("Sandbox", LevelLoader.LoadedLevel);
            Assert.Equal(LevelType.Sandbox, GameManager.Instance.LevelData.LevelType);
            Assert.Equal(State.Start, RaceState);
        }

        // Every level is rebuilt and serialized again; the levels shipped with the game are read-only assets
        // (EditorJsonLayer refuses to write them), so in a player the re-save stops at the first of them.
        [Fact]
        public void ResaveAllLevelsRebuildsLevelsAndRefusesShippedOnes()
        {
            Boot();
            var before = DataLayer.Instance.LevelsData.LoadLevel("Straight").BlockGroups["root"];
            SceneManager.LoadScene(Host.Scenes.ResaveScene);
            Run("frames 2");
            // The write refusal shows up only as an exception in the redirected log; the test does
            // not fail on it.
            Assert.Contains("InvalidOperationException: You do not have permission to modify this file.", Log.ToString());
            // The shipped level reads back unchanged, so the refused re-save wrote nothing to it.
            Assert.True(before == DataLayer.Instance.LevelsData.LoadLevel("Straight").BlockGroups["root"]);
        }

        [Fact]
        public void RemoveAdsPurchaseIsAnsweredUnpaid()
        {
            Boot();
            Run("click Settings", "frames 3", "click Remove Ads", "frames 5");
            var product = Object.FindObjectOfType<RemoveAdsProduct>();
            // The purchase comes back unpaid, so ads stay active and the Remove Ads button
            // remains.
            Assert.False(product.Purchased);
            Assert.True(Object.FindObjectOfType<AdManager>().Active);
            Assert.Contains("button Remove Ads", Screen);
        }
    }
}
