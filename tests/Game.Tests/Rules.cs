/*
 * Exercises the rules beneath the game: saving campaign times with medals and unlocks, choosing
 * spawn positions from free slots, the level lifecycle state machine, and round-tripping map
 * groups through the deserializer and serializer. It also covers renaming and deleting user level
 * files, falling back on corrupt saved data, ignoring unknown navigation paths and the block GUID
 * registry. Most tests Boot first. The position chooser and GUID tests work on plain objects, and
 * the lifecycle test builds its own GameObject with stub components.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Builder;
using Assets.Scripts.Builder.Serialization;
using Assets.Scripts.Logic;
using Assets.Scripts.Model;
using Assets.Scripts.UI.Navigation;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The rules the jobs rest on.
    public class Rules : GameTest
    {
        /// <summary>
        /// Looks up a campaign level by name in the campaign definition.
        /// </summary>
        static CampaignLevel Level(string name) => Campaign.Campaign.byName(name);

        [Fact]
        public void SaveTimeKeepsPersonalBestAndCampaignTime()
        {
            Boot();
            Campaign.SaveTime(Level("Straight"), 35);
            // A slower replay keeps 35 as both the personal best and the campaign time.
            var replay = Campaign.SaveTime(Level("Straight"), 45);
            Assert.Equal(35f, replay.PersonalBest);
            Assert.Equal(35f, replay.Time);
            Assert.Equal(MedalType.Silver, replay.Medal);
            Campaign.SaveTime(Level("Straight"), 20);
            // A faster run lowers the personal best to 20, but the campaign time stays at the
            // first recorded 35.
            Assert.Equal(20f, Result("Straight").PersonalBest);
            Assert.Equal(35f, Result("Straight").Time);
        }

        [Theory]
        [InlineData(55f, MedalType.None)]
        [InlineData(40f, MedalType.Silver)]
        public void SaveTimeAwardsTheBestMedalWithinItsTime(float time, MedalType medal)
        {
            Boot();
            // A time of 40 still earns Silver, while 55 earns no medal.
            Assert.Equal(medal, Campaign.SaveTime(Level("Straight"), time).Medal);
        }

        [Fact]
        public void SaveTimeUnlocksNextLevelWithBonusThenNextChapterWithMedal()
        {
            Boot();
            // Finishing with a bonus of 12 unlocks Turns, which carries that bonus, but does not
            // unlock the Obstacles chapter.
            Campaign.SaveTime(Level("Straight"), 25, 12);
            Assert.True(Result("Turns").Unlocked);
            Assert.Equal(12f, Result("Turns").Bonus);
            Assert.False(Campaign.Progress.getChapter("Obstacles").Unlocked);

            // Finishing Turns at 45 unlocks Obstacles and Bumpers without carrying the bonus of 7,
            // gives Basics a Silver medal, points Continue at Bumpers and saves the unlock.
            Campaign.SaveTime(Level("Turns"), 45, 7);
            Assert.True(Campaign.Progress.getChapter("Obstacles").Unlocked);
            Assert.True(Result("Bumpers").Unlocked);
            Assert.Null(Result("Bumpers").Bonus);
            Assert.Equal(MedalType.Silver, Campaign.Progress.getChapter("Basics").Medal);
            Assert.Equal("Bumpers", Campaign.ContinueLevel);
            Assert.True(Saved<CampaignProgress>("CampaignProgress").getChapter("Obstacles").Unlocked);
        }

        [Theory]
        [InlineData(new[] { true, true, true, true }, new[] { 2 })]
        [InlineData(new[] { true, false, true, true }, new[] { 3 })]
        [InlineData(new[] { true, false, true, false }, new[] { 0, 2 })]
        public void PositionChooserPicksTheMiddleOfTheLargestFreeRuns(bool[] free, int[] expected)
        {
            // The chooser finds the longest runs of free slots and returns each run's start plus
            // half its length. Four free slots give 0+4/2=2; in T,F,T,T the run at 2 of length 2
            // gives 3; in T,F,T,F two runs of length 1 tie, so both 0 and 2 come back.
            Assert.Equal(expected, PositionChooser.ChoosePosition(free));
        }

        /// <summary>
        /// A stub gameplay manager that records the order of StartRace and EndRace calls.
        /// </summary>
        class Recorder : MonoBehaviour, IGameplayManager
        {
            public readonly List<string> Calls = new List<string>();
            public void StartRace() => Calls.Add("start");
            public void EndRace() => Calls.Add("end");
        }

        /// <summary>
        /// A stub strategy that keeps the state passed to EndStrategy.
        /// </summary>
        class Idle : LevelStrategy
        {
            public State Reason;
            public override void EndStrategy(State reason) => Reason = reason;
        }

        [Fact]
        public void LevelLifecycleFollowsItsTransitions()
        {
            var go = new GameObject("Lifecycle");
            var manager = go.AddComponent<Recorder>();
            var strategy = go.AddComponent<Idle>();
            var lifecycle = go.AddComponent<LevelLifecycle>();
            var events = new List<string>();
            lifecycle.RacePrepare += () => events.Add("prepare");
            lifecycle.RaceStart += () => events.Add("start");
            lifecycle.RaceEnd += () => events.Add("end");
            // The state machine is read from the object after LevelLifecycle is added; the test
            // relies on it being there.
            var machine = go.GetComponent<LifecycleStateMachine>().machine;

            Engine.Frame();
            Assert.Equal(State.Prepare, machine.State);
            // Win is ignored before the race starts.
            machine.Fire(Trigger.Win);
            Assert.Equal(State.Prepare, machine.State);
            machine.Fire(Trigger.Start);
            machine.Fire(Trigger.Fail);
            // Once the machine is Failed, a later Win leaves the state alone. Each event fires
            // once, and the strategy is ended with Failed.
            machine.Fire(Trigger.Win);
            Assert.Equal(State.Failed, machine.State);
            Assert.Equal(State.Failed, strategy.Reason);
            Assert.Equal(new[] { "prepare", "start", "end" }, events);
            Assert.Equal(new[] { "start", "end" }, manager.Calls);
        }

        /// <summary>
        /// Newtonsoft accepts this single-quoted JSON. The root holds a floor with a fixed GUID, a
        /// group item that refers to the Pair group, and a procedural block with a scale and string
        /// attributes.
        /// </summary>
        const string Groups = @"{
          'root': {'Children': [
            {'Item': {'Name': 'Floor', 'GUID': 'g1', 'ID': 'Floor', 'Position': {'x': 1, 'y': 0, 'z': 2}, 'Rotation': {'x': 0, 'y': 0, 'z': 0}}},
            {'Item': {'Name': 'Pair', 'ID': 'Pair', 'Group': true, 'Position': {'x': 0, 'y': 0, 'z': 8}, 'Rotation': {'x': 0, 'y': 0, 'z': 0}}},
            {'Item': {'Name': 'Ramp', 'ID': 'ProceduralBlock', 'Position': {'x': 0, 'y': 1, 'z': 0}, 'Rotation': {'x': 0, 'y': 0, 'z': 0},
                      'Scale': {'x': 2, 'y': 1, 'z': 2}, 'Attributes': {'height': '2', 'slope': '1', 'uv': '2,2'}}}]},
          'Pair': {'Children': [
            {'Item': {'Name': 'Bumper', 'ID': 'Bumper', 'Position': {'x': 0, 'y': 0, 'z': 0}, 'Rotation': {'x': 0, 'y': 0, 'z': 0}}},
            {'Item': {'Name': 'Floor', 'ID': 'Floor', 'Position': {'x': 0, 'y': 0, 'z': 4}, 'Rotation': {'x': 0, 'y': 0, 'z': 0}}}]}}";

        [Fact]
        public void MapSerializerRoundTripsBlocksGroupsAndAttributes()
        {
            Boot();
            var groups = JsonConvert.DeserializeObject<Dictionary<string, TreeNode<MapBlock>>>(Groups, Data<Level>.JsonSettings);
            var level = new Level { Name = "Trip", BlockGroups = groups };
            // Builds every group into scene objects and serializes it back. Each group gets a
            // fresh GUID manager, and the whole dictionary is passed so that group items can
            // resolve other groups.
            Func<Dictionary<string, TreeNode<MapBlock>>, Dictionary<string, TreeNode<MapBlock>>> trip = from => from.ToDictionary(g => g.Key, g =>
            {
                var guids = new BlockGuidManager();
                var built = new MapDeserializer(new MaterialProvider(level), guids).BuildLevel(from, g.Value, null, RegisterStrategy.WithSameIds);
                return new MapSerializer(guids).GetNodes(built);
            });
            var once = trip(groups);
            var twice = trip(once);
            // A second trip must reproduce the first, so output built from serialized data is a
            // fixed point.
            Assert.Equal(once["root"], twice["root"]);
            Assert.Equal(once["Pair"], twice["Pair"]);
            var root = once["root"].Children.Select(c => c.Item).ToList();
            Assert.Equal("g1", root[0].GUID);
            Assert.Equal(new Vector3(1, 0, 2), root[0].Position);
            Assert.True(root[1].Group);
            Assert.Equal("Pair", root[1].ID);
            Assert.Equal(new Vector3(2, 1, 2), root[2].Scale);
            Assert.Equal("2", root[2].Attributes["height"]);
            Assert.Equal(new[] { "Bumper", "Floor" }, once["Pair"].Children.Select(c => c.Item.ID));
        }

        [Fact]
        public void LevelDataManagerRenamesAndDeletesUserLevels()
        {
            Boot();
            var levels = DataLayer.Instance.LevelsData;
            var level = new Level { Name = "Mine" };
            levels.SaveLevel("Mine", level);
            // A user level cannot take a campaign level's name.
            Assert.False(levels.RenameLevel(level, "Straight"));
            Assert.True(levels.RenameLevel(level, "Yours"));
            Assert.False(File.Exists(Path.Combine(Data, "Levels", "Mine.json")));
            Assert.Equal("Yours", levels.LoadLevel("Yours").Name);
            Assert.True(levels.DeleteLevel("Yours"));
            Assert.False(File.Exists(Path.Combine(Data, "Levels", "Yours.json")));
            // A second delete returns false, while deleting a campaign level throws instead.
            Assert.False(levels.DeleteLevel("Yours"));
            Assert.Throws<InvalidOperationException>(() => levels.DeleteLevel("Straight"));
        }

        [Fact]
        public void DataFallsBackToDefaultsOnCorruptJson()
        {
            // Both stored entries are strings holding truncated JSON, written before Boot reads
            // them.
            File.WriteAllText(Path.Combine(Data, "prefs.json"), "{\"Settings\": \"{not json\", \"CampaignProgress\": \"[1,2\"}");
            Boot();
            // Boot falls back to defaults and saves them: music on, a 60 fps cap, and the first
            // level and chapter unlocked.
            Assert.True(DataLayer.Instance.SettingsDataManager.Value.MusicEnabled);
            Assert.Equal(60, Saved<SettingsData>("Settings").fpsCap);
            Assert.True(Result("Straight").Unlocked);
            Assert.True(Saved<CampaignProgress>("CampaignProgress").getChapter("Basics").Unlocked);
        }

        [Fact]
        public void NavManagerIgnoresUnknownPaths()
        {
            Boot();
            var changes = 0;
            NavManager.Instance.OnNavigationChange += (link, chunks) => changes++;
            // Play is a known path and raises one change; Play/Nowhere raises none and leaves the
            // Play Menu open.
            NavManager.Instance.NavUrl = "Play";
            NavManager.Instance.NavUrl = "Play/Nowhere";
            Assert.Equal(1, changes);
            Assert.True(GameObject.Find("Play Menu").activeSelf);
        }

        [Fact]
        public void BlockGuidManagerKeepsOneGuidPerObject()
        {
            var guids = new BlockGuidManager();
            GameObject a = new GameObject("a"), b = new GameObject("b");
            var first = guids.getGuid(a);
            Assert.Equal(first, guids.getGuid(a));
            // Moving a GUID to b detaches it from a, which then gets a new one.
            guids.setGuid(first, b);
            Assert.Same(b, guids.getGameObject(first));
            Assert.NotEqual(first, guids.getGuid(a));
            // Giving b another GUID drops its old one, so each object holds one GUID and each GUID
            // one object.
            guids.setGuid("x", b);
            Assert.Null(guids.getGameObject(first));
            // removeGuid returns true and frees b's current GUID.
            Assert.True(guids.removeGuid(b));
            Assert.Null(guids.getGameObject("x"));
        }
    }
}
