/*
 * Tests the level builder by sending text commands to the host: clicks, typed field values and
 * waits in frames. It then checks the Screen dump, the redirected log, scene objects and
 * BuilderManager's open level. MakeMyTrack boots and saves a race level named "My Track" with a
 * start, a floor and an end, then runs the caller's extra commands. Most tests start from it. Each
 * test gets a fresh data folder from GameTest, so saved user levels exist only within that test.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Core.Scripts.Util;
using Assets.Scripts.enemy.AI;
using Assets.Scripts.Entities.Procedural;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Logic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The level builder and user levels, driven as the player drives the host.
    public class Builder : GameTest
    {
        // Build → New → Start, Floor, End → Edit: Race, "My Track" → Close → Save.
        void MakeMyTrack(params string[] more)
        {
            // Boot must come first: it starts the game and waits for the main menu that "click
            // Build" needs.
            Boot();
            // The Edit dialog sets the type and name before the first Save, so the file is written
            // under "My Track".
            Run("click Build", "frames 5", "click New", "frames 3", "click \"Add Start\"", "click \"Add Floor\"", "click \"Add End\"",
                "click Edit", "frames 3", "type LevelType Race", "type Name My Track", "click Close", "frames 3", "click Save", "frames 5");
            // The extra commands run with the saved level still open in the builder.
            Run(more);
        }

        /// <summary>
        /// Null while no level is open; the ?. lets tests assert that instead of throwing.
        /// </summary>
        static string Editing => BuilderManager.Instance.Level.Value?.Name;

        /// <summary>
        /// GameObject.Find returns the first active object with that name, so callers keep a single
        /// block of that name in the scene.
        /// </summary>
        static Vector3 MeshSize(string block) => GameObject.Find(block).GetComponent<MeshFilter>().sharedMesh.bounds.size;

        [Fact]
        public void UserLevelReopensFromBuildLoadAndPlayTest()
        {
            // Leaving to the menu and coming back to Build reopens the level that was last edited.
            MakeMyTrack("click Menu", "frames 30", "click Build", "frames 5");
            Assert.Equal("My Track", Editing);
            // After New, Load lists the saved user levels as buttons named by level name and
            // labelled with it.
            Run("click New", "frames 3", "click Load", "frames 2");
            Assert.Contains("button My Track \"My Track\"", Screen);
            Run("click \"My Track\"", "frames 3", "click Action2", "frames 3");
            Assert.Equal("My Track", Editing);
            // The level is played for 400 frames, paused, and sent back with Edit; the Editor
            // scene reopens on the same level.
            Run("click Play", "frames 400", "click Pause", "frames 2", "click Edit", "frames 30");
            Assert.Equal("Editor", SceneManager.GetActiveScene().name);
            Assert.Equal("My Track", Editing);
        }

        [Fact]
        public void BuildOnFreshDataShowsBuilderNotLoadingScreen()
        {
            Boot();
            Run("click Build", "frames 60");
            // On fresh data no level is open, and the builder shows its NEW button rather than the
            // loading info.
            Assert.Null(Editing);
            Assert.DoesNotContain("Loading Info", Screen);
            Assert.Contains("button New \"NEW\"", Screen);
        }

        [Fact]
        public void PracticeListsNewUserLevelUnlockedInSameRun()
        {
            MakeMyTrack("click Menu", "frames 30", "click Play", "click Practice", "frames 60");
            // The practice list shows the name in capitals; removing "\r" lets the trailing "\n"
            // match however lines end, so nothing may follow the label.
            Assert.Contains("button LevelCard(Clone) \"MY TRACK\"\n", Screen.Replace("\r", ""));
            // Error output is redirected into Log by GameTest, so a thrown KeyNotFoundException
            // would appear here.
            Assert.DoesNotContain("KeyNotFoundException", Log.ToString());
            // After 500 frames of loading and countdown, touching End wins the race without
            // driving there.
            Run("click \"MY TRACK\"", "frames 500", "touch \"Player 1\" End", "frames 60");
            Assert.Equal(State.Win, RaceState);
            Assert.Contains("\"RACE FINISHED\"", Screen);
        }

        // A rotation drifts through Euler angles and a teleport's own exit got a new guid at each save:
        // neither may read as a change; a real change still asks.
        [Fact]
        public void LeavingRightAfterSaveAsksNothingButAChangeAsks()
        {
            MakeMyTrack("type Rotation 10,20,30", "click \"Add Teleport\"", "type Rotation 0,180,0", "click Save", "frames 5");
            Run("click Menu", "frames 2");
            // The text is matched as the game spells it; right after a save, leaving shows no
            // prompt.
            Assert.DoesNotContain("UNSAVE CHANGES", Screen);
            // Moving a block is a real change, so Menu now asks, and the Editor scene stays active
            // until answered.
            Run("frames 30", "click Build", "frames 5", "type Position 1,0,0", "click Menu", "frames 2");
            Assert.Contains("\"UNSAVE CHANGES\"", Screen);
            Assert.Equal("Editor", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void PaletteCardsShowRenderedPreviews()
        {
            Boot();
            Run("click Build", "frames 5", "click New", "frames 3");
            // Palette cards are the "button Add …" lines of the dump; the container card is left
            // out of the check.
            var cards = Screen.Split('\n').Where(l => l.StartsWith("button Add ") && !l.StartsWith("button Add Container")).ToList();
            Assert.Contains(cards, l => l.StartsWith("button Add Floor image 128x128"));
            // Floor's card must be present, and every card must carry a 128x128 image.
            Assert.All(cards, l => Assert.Contains(" image 128x128 ", l));
        }

        [Fact]
        public void BezierEditorAddsChangesAndDeletesRailPoints()
        {
            Boot();
            Run("click Build", "frames 5", "click New", "frames 3", "click \"Add ProceduralRail\"", "frames 2");
            var rail = Object.FindObjectOfType<ProceduralRail>();
            var before = MeshSize("ProceduralRail");
            // Moving point 2 of the XZ curve to (3,1,0) must change the rail's mesh bounds.
            Run("type \"curveXZ 2 Position\" 3,1,0");
            var changed = MeshSize("ProceduralRail");
            Assert.NotEqual(before, changed);
            // Add appends point 3, which is then moved to (3,4,0), giving three points and new
            // bounds.
            Run("click \"curveXZ 2 Add\"", "type \"curveXZ 3 Position\" 3,4,0");
            Assert.Equal(3, rail.curveXZ.pointCount);
            Assert.NotEqual(changed, MeshSize("ProceduralRail"));
            Run("click \"curveXZ 3 Delete\"");
            // Deleting point 3 leaves the first two points, and the mesh bounds equal those of the
            // two-point rail again, so the mesh is rebuilt from the points.
            Assert.Equal(new[] { Vector3.zero, new Vector3(3, 1, 0) }, rail.curveXZ.Points.Select(p => p.Position));
            Assert.Equal(changed, MeshSize("ProceduralRail"));
            // The point's input field shows the value as "3,1,0".
            Assert.Contains("input curveXZ 2 Position \"3,1,0\"", Screen);
        }

        // Saved under a comma-decimal culture, a level reads back its fractional positions, vectors, floats and curves.
        [Fact]
        public void FractionalValuesReadBackUnderCommaDecimalCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // Restored in finally because CurrentCulture would otherwise stay German for later
            // tests on this thread.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Values are typed with '.' decimals under a ',' culture, then saved; leaving to
                // the menu and returning reloads them from the file.
                MakeMyTrack("click \"Add ProceduralSlideStraight\"", "frames 2", "type Position 1.5,0.25,2", "type uvScale 1.5,2.5",
                    "type slope 0.25", "type heightOffset 0.5,1.5,2.5,3.5", "click Save", "frames 5", "click Menu", "frames 30", "click Build", "frames 5");
                var slide = Object.FindObjectOfType<ProceduralSlideStraight>();
                Assert.Equal(new Vector3(1.5f, 0.25f, 2), slide.transform.localPosition);
                Assert.Equal(new Vector2(1.5f, 2.5f), slide.uvScale);
                Assert.Equal(0.25f, slide.slope);
                Assert.Equal(new Vector4(0.5f, 1.5f, 2.5f, 3.5f), slide.heightOffset);
                // The first heightProfile point takes its height from heightOffset's first
                // component: 0.5 gives (0, 0.5, 0).
                Assert.Equal(new Vector3(0, 0.5f, 0), slide.heightProfile.Points[0].Position);
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        // Ctrl+E opens the selected section; with nothing selected it does nothing.
        [Fact]
        public void CtrlEWithNothingSelectedDoesNothing()
        {
            Boot();
            Run("click Build", "frames 5", "click New", "frames 3");
            // Control is held for two frames and E for one, then two frames run so the shortcut is
            // handled.
            Input.Hold(KeyCode.LeftControl, 2);
            Input.Hold(KeyCode.E, 1);
            Run("frames 2");
            // The test only requires that no exception reaches the log.
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        // The boundaries are saved as the other block's guid and found again in play; the blocker's moves stay inside.
        [Fact]
        public void BlockerBoundariesPointAtAnotherBlockAndHoldIt()
        {
            // The blocker at (6, 0.5, 6) starts inside the SpeedUp block, which is scaled 2 by 2
            // around (6, 0, 6).
            MakeMyTrack("click \"Add SpeedUp\"", "type Position 6,0,6", "type Scale 2,1,2", "click \"Add Blocker\"", "type Position 6,0.5,6",
                "click Boundaries", "frames 1");
            // The picker lists candidate blocks by the GameObject's string form, which includes
            // its type in parentheses.
            Assert.Contains("button SpeedUp (UnityEngine.GameObject)", Screen);
            Run("click \"SpeedUp (UnityEngine.GameObject)\"", "frames 1");
            Assert.Contains("button Boundaries \"Boundaries: SpeedUp\"", Screen);
            Run("click Save", "frames 5", "click Play", "frames 300");
            var blocker = Object.FindObjectOfType<BlockerAi>();
            Assert.Equal("SpeedUp", blocker.Boundaries.name);
            // The bounds are read once; the blocker must stay inside them for 40 checks, 30 frames
            // apart, 1200 frames in all.
            var area = blocker.Boundaries.bounds;
            var seen = new HashSet<Vector3>();
            for (int i = 0; i < 40; i++)
            {
                Run("frames 30");
                Assert.True(area.Contains(blocker.transform.position), blocker.transform.position + " left " + area);
                seen.Add(blocker.transform.position);
            }
            // More than five distinct positions shows the blocker keeps moving rather than
            // standing still inside the area.
            Assert.True(seen.Count > 5);
        }
    }
}
