using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Entities.Player;
using Assets.Scripts.Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The obstacles, enemies and effects on their blocks: placed in the builder, saved, raced after a restart.
    public class Obstacles : GameTest
    {
        // Builds a race level of these blocks in the builder (a "type" line sets the block before it), saves it,
        // restarts the game and races it in practice.
        void Race(params string[] blocks)
        {
            Boot();
            Run("click Build", "frames 5", "click New", "frames 3", "click Edit", "frames 3", "type LevelType Race", "click Close",
                "frames 3", "click Add Start", "click Save", "frames 5");
            // "type" lines pass through unchanged so they set the block added just before them;
            // every other name becomes a builder "Add" click.
            Run(blocks.Select(b => b.StartsWith("type ") ? b : "click Add " + b).Concat(new[] { "click Save", "frames 5" }).ToArray());
            // The saved root holds Start and then the added blocks in order. "type" lines add no
            // block.
            Assert.Equal(new[] { "Start" }.Concat(blocks.Where(b => !b.StartsWith("type "))),
                DataLayer.Instance.LevelsData.LoadLevel("Level").BlockGroups["root"].Children.Select(c => c.Item.ID));
            Reboot();
            Run("click Play", "click Practice", "frames 3", "click LEVEL", "frames 500");
        }

        /// <summary>
        /// The space after the name keeps "Pin" from also matching a longer part name that starts
        /// with it.
        /// </summary>
        static string[] Parts(string screen, string name) => screen.Split('\n').Where(l => l.StartsWith("part " + name + " ")).ToArray();

        /// <summary>
        /// Throws InvalidOperationException when the screen has no such part.
        /// </summary>
        static string Part(string screen, string name) => Parts(screen, name).First();

        // The numbers of a line's "word (x, y, z)".
        static float[] Vector(string line, string word) =>
            Regex.Match(line, word + @" \(([^)]*)\)").Groups[1].Value.Split(", ").Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();

        string Ball => Screen.Split('\n').First(l => l.StartsWith("ball Player 1 "));

        [Fact]
        public void MovingObstaclesAndEnemiesRunInARace()
        {
            Race("Emitter", "BoulderTower", "Slime", "ClickClack", "CheckeredClickClack", "Pin", "Rotating", "Oscillating", "Cloth");
            var before = Screen;
            Run("frames 45");
            var after = Screen;
            Assert.NotEmpty(Parts(after, "Shot(Clone)"));
            // Every shot flies straight along z at 5.
            Assert.All(Parts(after, "Shot(Clone)"), l => Assert.Equal(new[] { 0f, 0, 5 }, Vector(l, "moving")));
            Assert.NotEqual(Parts(before, "Shot(Clone)"), Parts(after, "Shot(Clone)"));
            // No object carries two TransformMoveable components.
            Assert.All(Object.FindObjectsOfType<TransformMoveable>().GroupBy(m => m.gameObject), shot => Assert.Single(shot));
            // At least one boulder ball rolls toward negative z.
            Assert.Contains(Parts(after, "Boulder Ball(Clone)"), l => Vector(l, "moving")[2] < 0);
            Assert.NotEmpty(Parts(after, "Slime Drop(Clone)"));
            Assert.NotEqual(Vector(Part(before, "Blob"), "at"), Vector(Part(after, "Blob"), "at"));
            Assert.Equal(8, Parts(after, "Tile(Clone)").Length);
            Assert.NotEqual(Parts(before, "Tile(Clone)"), Parts(after, "Tile(Clone)"));
            Assert.NotEqual(Vector(Part(before, "Pin"), "size"), Vector(Part(after, "Pin"), "size"));
            Assert.NotEqual(Vector(Part(before, "Rotating"), "turned"), Vector(Part(after, "Rotating"), "turned"));
            Assert.NotEqual(Vector(Part(before, "Oscillating"), "at"), Vector(Part(after, "Oscillating"), "at"));
            // Twelve samples taken 10 frames apart cover 120 frames. The lowest and highest
            // heights must land near -1 and 1.
            var heights = Enumerable.Range(0, 12).Select(_ => Vector(Part(Run("frames 10", "screen"), "Oscillating"), "at")[1]).ToList();
            Assert.InRange(heights.Min(), -1f, -0.9f);
            Assert.InRange(heights.Max(), 0.9f, 1f);
            Assert.EndsWith("cloth on", Part(after, "Cloth"));
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void TouchedBlocksPushSlowRaiseAndRipple()
        {
            Race("SpeedEffect", "CornerBumper", "BlockBumper", "Boulder", "RiseUp", "Water");
            // The speed effect's outline cube belongs to the builder, so a race shows none.
            Assert.Empty(Parts(Screen, "Cube"));
            Run("touch \"Player 1\" SpeedEffect", "key UpArrow 30");
            var slowed = Vector(Ball, "moving")[2];
            // After 30 frames of forward input inside the speed effect, forward speed stays
            // between 0.5 and 4.
            Assert.InRange(slowed, 0.5f, 4f);
            Run("frames 60", "key UpArrow 30");
            // Sixty frames later, the same input adds more than 4 to that speed, so the slowdown
            // has ended.
            Assert.True(Vector(Ball, "moving")[2] - slowed > 4);

            Run("touch \"Player 1\" CornerBumper");
            var bounced = Vector(Ball, "moving");
            // The corner bumper throws the ball toward negative x.
            Assert.True(bounced[0] < -1);
            Run("touch \"Player 1\" BlockBumper");
            // The block bumper adds exactly 5 to vertical speed, to 3 decimals.
            Assert.Equal(bounced[1] + 5, Vector(Ball, "moving")[1], 3);

            // Before they are touched, the rock is still and the spike is flat at 0.1 high.
            Assert.Equal(0, Vector(Part(Screen, "Rock"), "moving")[2]);
            Assert.Equal(0.1f, Vector(Part(Screen, "Spike"), "size")[1], 3);
            Run("touch \"Player 1\" Boulder", "touch \"Player 1\" RiseUp", "touch \"Player 1\" Water", "frames 10");
            var screen = Screen;
            Assert.True(Vector(Part(screen, "Rock"), "moving")[2] < 0);
            Assert.Equal(1, Vector(Part(screen, "Spike"), "size")[1], 3);
            Assert.Contains("image Ring #FFFFFF", screen);
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        // A ball pushed against a wall is held by it, not struggling; pushed the other way without moving, it struggles.
        [Fact]
        public void BallPushingAWallIsNotStruggling()
        {
            // Turned 90 about x, the floor stands upright in front of the ball.
            Race("Floor", "type Position 0,0.5,0.75", "type Rotation 90,0,0");
            var struggling = GameObject.Find("Struggling(Clone)").GetComponent<CanvasGroup>();
            Run("key UpArrow 120");
            // Alpha 0 means the struggling indicator is hidden.
            Assert.Equal(0, struggling.alpha);
            Run("key DownArrow 120");
            Assert.Equal(1, struggling.alpha);
        }

        // A ball in the air thrown up by a bumper: the bump sounds where it happened, the falling sound follows the new speed.
        [Fact]
        public void BumpSoundsAtItsPlaceAndFallingSoundFollowsTheBall()
        {
            Race("BlockBumper");
            Run("touch \"Player 1\" BlockBumper");
            // A spatialBlend of 1 is fully 3D, so the bump is heard from where it happened.
            Assert.Equal(1, GameObject.Find("One shot audio").GetComponent<AudioSource>().spatialBlend);
            Run("frames 1");
            Assert.Equal(0.5f, GameObject.Find("Player 1").GetComponent<AudioSource>().volume, 3);
        }

        // A slime fenced too tightly for any step stays where it is, and the race goes on.
        [Fact]
        public void SlimeFencedTighterThanItsStepStaysPut()
        {
            // Scaling the slime's block to 0.2 on x and z leaves no room for a step.
            Race("Slime", "type Scale 0.2,1,0.2");
            Run("frames 120");
            Assert.Equal(new[] { 0f, 0.5f, 0 }, Vector(Part(Screen, "Blob"), "at"));
        }

        // The builder outlines the speed effect's collider; the outline is the editor's only.
        [Fact]
        public void BuilderOutlinesTheSpeedEffectZone()
        {
            Boot();
            Run("click Build", "frames 5", "click New", "frames 3", "click Add SpeedEffect", "frames 2");
            // The outline mesh matches the speed effect's 4 by 1 by 4 collider.
            Assert.EndsWith("mesh (4, 1, 4)", Part(Screen, "Cube"));
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        // The hint's message is the game scene's: a second race shows it as the first did.
        [Fact]
        public void HintZoneShowsItsTextInEachRace()
        {
            Race("Hint");
            Run("touch \"Player 1\" Hint", "frames 60");
            Assert.Contains("text Hint Text \"HINT\"", Screen);
            // Leaves to the menu and starts a second race without restarting the game.
            Run("click Pause", "frames 2", "click Exit", "frames 30", "click Play", "click Practice", "frames 3", "click LEVEL", "frames 500");
            // The second race shows no hint until it is touched again.
            Assert.DoesNotContain("Hint Text", Screen);
            Run("touch \"Player 1\" Hint", "frames 60");
            Assert.Contains("text Hint Text \"HINT\"", Screen);
            Assert.DoesNotContain("Exception", Log.ToString());
        }
    }
}
