/*
 * Checks the game rules tied to hp values and the circle mask by driving a seeded game through the
 * Play helpers. Volleys pins hp at a chosen value while arrows are fired and collects the names of
 * the newly fired arrows, so the mix of arrow kinds can be compared across hp values. The other
 * tests push hp across thresholds with ChangeHp or set it directly, then check whether the game is
 * still running, which clip and sounds follow, and how the circle scale changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Talrovio.GH.Tests.Play;

namespace Talrovio.GH.Tests
{
    public class PlayRuleTests
    {
        /// <summary>
        /// Steps through volleys fired at this hp and gives back the kinds of their arrows.
        /// </summary>
        static string[] Volleys(int hp, int count)
        {
            var kinds = new System.Collections.Generic.List<string>();
            for (int volley = 0; volley < count; volley++)
            {
                // Waits 30 frames first so that the previous volley has moved inward before the
                // next one is looked for.
                Frames(0.5f);
                // Steps at most 400 frames, about 6.7 seconds, until some arrow is farther than
                // 1.49 from the origin, which is where new arrows appear.
                for (int i = 0; i < 400 && !Arrows().Any(a => a.transform.position.magnitude > 1.49f); i++)
                {
                    // Arrows reaching the heart meanwhile would move hp off the value under test.
                    Gc.heart.hp = hp;
                    Frames(0);
                }
                // Only arrows still beyond 1.49 count, which keeps older arrows that have already
                // moved inward out of the list.
                kinds.AddRange(Arrows().Where(a => a.transform.position.magnitude > 1.49f).Select(a => a.name));
            }
            return kinds.ToArray();
        }

        [Fact]
        public void ArrowMixFollowsHp()
        {
            StartGame();
            // hp 159 is expected to give only minus arrows and hp 200 only add arrows; at hp 170
            // three volleys must give 9 arrows, three each, of both kinds.
            Assert.Equal(new[] { "MinusArrow" }, Volleys(159, 2).Distinct());
            Assert.Equal(new[] { "AddArrow" }, Volleys(200, 3).Distinct());
            var mixed = Volleys(170, 3);
            Assert.Equal(9, mixed.Length);
            Assert.Contains("MinusArrow", mixed);
            Assert.Contains("AddArrow", mixed);
        }

        [Fact]
        public void GameEndsAt250OrAt35OrInTheCrazyCircleOnlyDuringAGame()
        {
            StartGame();
            // 75 plus 174 is 249, so the game still runs; one more point reaches 250 and ends it.
            Gc.heart.ChangeHp(174);
            Assert.True(Gc.isStart);
            Gc.heart.ChangeHp(1);
            Assert.False(Gc.isStart);
            StartGame();
            // 75 minus 39 is 36, so the game still runs; one more point down reaches 35, which
            // ends it with the slow death clip and sound.
            Gc.heart.ChangeHp(-39);
            Assert.True(Gc.isStart);
            Gc.heart.ChangeHp(-1);
            Assert.False(Gc.isStart);
            Assert.Equal("HeartSlowDie", Clip(Gc.heart.anim));
            Assert.Equal(new[] { "heart_slowDie" }, Sounds());
            StartGame();
            // Holding S for 36 frames is expected to end the game with the slow death clip as
            // well.
            Press(KeyCode.S, 0.6f);
            Assert.False(Gc.isStart);
            Assert.Equal("HeartSlowDie", Clip(Gc.heart.anim));
            // With no game started, reaching 250 hp must leave the heart clip unchanged and play
            // nothing.
            Scene.Load();
            Gc.heart.ChangeHp(175);
            Assert.Equal("Heart", Clip(Gc.heart.anim));
            Assert.Empty(Sounds());
        }

        [Fact]
        public void PowerNeeds150HpInALiveGame()
        {
            // Three power attempts follow: hp 149 in a live game, hp 150 on the menu, and hp 150
            // one frame after clicking start; no Sounds call drains the list between them, so the
            // single check covers all three.
            StartGame();
            Gc.heart.hp = 149;
            Press(KeyCode.Space);
            Scene.Load();
            Gc.heart.hp = 150;
            Press(KeyCode.Space);
            Click("StartGame");
            Gc.heart.hp = 150;
            Press(KeyCode.Space);
            Assert.DoesNotContain("use_power", Sounds());
            // hp still 150 shows that the last attempt, made during the fall-down, took no hp.
            Assert.Equal(150, Gc.heart.hp);
        }

        [Fact]
        public void ExtremeModeUsesTheLongWarningAndTheDeathSound()
        {
            StartGame();
            // The mode is switched on directly; 66 frames of walking right take the player out of
            // the circle and must play only the long warning.
            Gc.isExtreMode = true;
            Press(KeyCode.D, 1.1f);
            Assert.Equal(new[] { "longDangerous" }, Sounds());
            Press(KeyCode.A, 1);
            // Walking back left for 60 frames is expected to stop that warning.
            Assert.False(Gc.soundManager.longDangerous.isPlaying);
            Gc.heart.ChangeHp(-40);
            Assert.Contains("player_die", Sounds());
        }

        [Fact]
        public void CircleShrinksLessWhenSmallAndTheFlashShowsFrom150()
        {
            StartGame();
            // At scale 0.495 a change of -0.0003 takes off only 0.0002, giving 0.4948 and then
            // 0.4946, each compared to five decimals.
            Gc.circleMask.localScale = new Vector3(0.495f, 0.495f, 1);
            Gc.ChangeCircle(-0.0003f);
            Assert.Equal(0.4948f, Gc.circleMask.localScale.x, 5);
            Gc.ChangeCircle(-0.0003f);
            Assert.Equal(0.4946f, Gc.circleMask.localScale.x, 5);
            // At 0.5 the full -0.0003 applies, giving 0.4997.
            Gc.circleMask.localScale = new Vector3(0.5f, 0.5f, 1);
            Gc.ChangeCircle(-0.0003f);
            Assert.Equal(0.4997f, Gc.circleMask.localScale.x, 5);
            // 75 plus 75 is 150, which shows the power flash; one point less hides it.
            Gc.heart.ChangeHp(75);
            Assert.True(Gc.uiTexts.spaceFlash.activeSelf);
            Gc.heart.ChangeHp(-1);
            Assert.False(Gc.uiTexts.spaceFlash.activeSelf);
        }
    }
}
