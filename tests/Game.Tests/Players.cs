/*
 * Checks how players are set up before a match: the multiplayer arena's player cards, whose count
 * and human or CPU kind change with clicks, an arena match with both kinds, and a campaign race
 * with two humans. Results come from the screen dump, the saved settings, the cameras and the log.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The pools of human and computer players: arena cards, arena with both kinds, several humans in a race.
    public class Players : GameTest
    {
        /// <summary>
        /// Card lines look like button PlayerCard "PLAYER 1" "HUMAN"; splitting on the quote
        /// character puts the name at index 1 and the kind at index 3.
        /// </summary>
        static string[] Cards(string screen) => screen.Split('\n').Where(l => l.StartsWith("button PlayerCard")).ToArray();

        [Fact]
        public void ArenaCardsFlipWithEveryCountAndMix()
        {
            Boot();
            Run("click Play", "click Multiplayer", "frames 3");
            Assert.Equal(new[] { "\"PLAYER 1\" \"HUMAN\"", "\"COMPUTER 1\" \"CPU\"" }, Cards(Screen).Select(l => l.Substring(l.IndexOf('"'))));
            // Flipping PLAYER 1 makes both cards CPU, and two Next steps raise the count from 2 to
            // 4.
            Run("click \"PLAYER 1\"", "click \"Player Count Next\"", "click \"Player Count Next\"");
            Assert.Equal(4, Cards(Screen).Count(l => l.EndsWith("\"CPU\"")));
            foreach (var count in new[] { 4, 3, 2, 1 })
            {
                // The names are copied first because clicking flips each card and changes its
                // line.
                foreach (var card in Cards(Screen).Select(l => l.Split('"')[1]).ToList())
                    Run("click \"" + card + "\"");
                var flipped = Cards(Screen);
                Assert.Equal(count, flipped.Length);
                // After every card is clicked once, all cards share one kind.
                Assert.Single(flipped.Select(l => l.Split('"')[3]).Distinct());
                if (count > 1) Run("click \"Player Count Previous\"");
            }
            Run("click \"Player Count Next\"", "click \"Player Count Next\"", "click \"Player Count Next\"");
            var cards = Cards(Screen);
            Assert.Equal(4, cards.Length);
            // Back at four cards, no line repeats, and the saved arena list has the same length.
            Assert.Equal(cards.Length, cards.Distinct().Count());
            Assert.Equal("", Log.ToString());
            Assert.Equal(cards.Length, Saved<SettingsData>("Settings").PlayerSettings[LevelType.Arena].Length);
        }

        [Fact]
        public void ArenaWithTwoHumansAndTwoComputers()
        {
            Boot();
            // A count of 4 with COMPUTER 1 flipped gives two humans and two CPUs; UpArrow is held
            // after the 300-frame start.
            Run("click Play", "click Multiplayer", "frames 3", "click \"Player Count Next\"", "click \"Player Count Next\"",
                "click \"COMPUTER 1\"", "click RING", "frames 300", "key UpArrow 30");
            var screen = Screen;
            var balls = screen.Split('\n').Where(l => l.StartsWith("ball ")).ToList();
            Assert.Equal(4, balls.Count);
            Assert.All(balls.Where(l => l.StartsWith("ball Player")), l => Assert.DoesNotContain("moving (0, 0, 0)", l));
            Assert.Equal(2, balls.Count(l => l.StartsWith("ball Player")));
            Assert.All(new[] { "P1", "P2", "CPU2", "CPU3" }, p => Assert.Contains("image " + p + " #", screen));
            Assert.Equal("", Log.ToString());
        }

        [Fact]
        public void RaceTakesTheChosenHumansSideBySideAndKeepsTheChoice()
        {
            Boot();
            Run("click Play", "click Campaign", "frames 3");
            // The campaign offers P1 to P4, and choosing P2 brings two humans into the race.
            Assert.Equal(new[] { "P1", "P2", "P3", "P4" }, Screen.Split('\n').Where(l => l.StartsWith("button Player(Clone)")).Select(l => l.Split('"')[1]));
            Run("click P2", "click BASICS", "frames 3", "click STRAIGHT", "frames 500");
            Assert.Equal(2, Screen.Split('\n').Count(l => l.StartsWith("ball Player")));
            var rects = CameraManager.Instance.Cameras.Select(c => c.rect).OrderBy(r => r.x).ToList();
            // The two cameras split the screen into left and right halves, sorted here by x.
            Assert.Equal(new[] { new Rect(0, 0, 0.5f, 1), new Rect(0.5f, 0, 0.5f, 1) }, rects);
            Reboot();
            Run("click Play", "click Campaign", "frames 3");
            // After Reboot, the choice still reads "P1 P2".
            Assert.Contains("switch Players \"P1 P2\"", Screen);
        }
    }
}
