/*
 * Drives the main menu through the Play helpers. In those helpers, Frames runs seconds times 60
 * engine steps, with at least one, and Click and Submit each press an object and then step one
 * frame. Every test starts from a freshly loaded scene, either directly or through StartGame,
 * which also seeds Random, starts a game, waits out the fall-down and drains the sound list. The
 * assertions read the GameController singleton's parts, the sounds played since the last Sounds
 * call, the current animator clip and the event system's selected object.
 */
using System.Threading;
using UnityEngine;
using Xunit;
using static Talrovio.GH.Tests.Play;

namespace Talrovio.GH.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartGameShowsThePlayerFallingThenAnsweringKeys()
        {
            Scene.Load();
            // Click steps one frame, so the checks below see the state one frame after the press,
            // with the fall-down just begun.
            Click("StartGame");
            Assert.Contains("start_btn", Sounds());
            Assert.Equal("move_out", Clip(Gc.mainUI.anim));
            Assert.True(Gc.isStart && Gc.player.dead && Gc.uiTexts.stopwatch.IsRunning);
            Assert.Equal("player_falldown", Clip(Gc.player.anim));
            Assert.True(Gc.shooter.gameObject.activeSelf && Gc.uiTexts.gameObject.activeSelf);
            // 0.6 seconds is 36 frames, enough for the info image to be hidden.
            Frames(0.6f);
            Assert.False(Gc.mainUI.infoImage.activeSelf);
            // Press with no duration holds D for a single frame; while the fall-down runs the
            // player is expected to stay at x 0 with y at -0.5.
            Press(KeyCode.D);
            Assert.Equal(-0.5f, Gc.player.transform.position.y);
            Assert.Equal(0f, Gc.player.transform.position.x);
            // After 30 more frames the player is expected to be alive, so the next one-frame press
            // of D must move it right.
            Frames(0.5f);
            Assert.False(Gc.player.dead);
            Press(KeyCode.D);
            Assert.True(Gc.player.transform.position.x > 0);
            Frames(0.5f);
            Assert.False(Gc.player.fakeShadow.gameObject.activeSelf);
        }

        [Fact]
        public void ExtreIsRefusedUntilAGameEndsThenToggles()
        {
            Scene.Load();
            Click("Extre");
            // Before any game has ended, the button only plays the refusal sound and leaves the
            // mode off.
            Assert.Equal(new[] { "block_none" }, Sounds());
            Assert.False(Gc.isExtreMode);
            StartGame();
            // Taking 40 from the starting 75 hp leaves 35, which ends the game and so unlocks the
            // button.
            Gc.heart.ChangeHp(-40);
            Click("Extre");
            Assert.True(Gc.isExtreMode && Gc.button.extreImage.activeSelf);
            Assert.Contains("start_btn", Sounds());
            Click("Extre");
            Assert.False(Gc.isExtreMode || Gc.button.extreImage.activeSelf);
        }

        [Fact]
        public void CreditsCloseTheCircleAndReturnOpensIt()
        {
            Scene.Load();
            Click("Credits");
            Assert.Contains("start_btn", Sounds());
            // Submit clicks whatever the event system has selected, so this selection is what the
            // later Submit calls press.
            Assert.Equal("CreditsReturn", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
            Assert.Equal(SpriteMaskInteraction.VisibleInsideMask, Gc.heart.GetComponent<SpriteRenderer>().maskInteraction);
            Assert.Equal("move_out", Clip(Gc.mainUI.anim));
            Frames(1);
            // After 60 frames the circle mask has closed fully; Submit and another 60 frames bring
            // it back to 0.6.
            Assert.Equal(0f, Gc.circleMask.localScale.x);
            Submit();
            Frames(1);
            Assert.Equal(0.6f, Gc.circleMask.localScale.x);
            Assert.Equal(SpriteMaskInteraction.None, Gc.heart.GetComponent<SpriteRenderer>().maskInteraction);
            Assert.Equal("move_in", Clip(Gc.mainUI.anim));
            // Returning after only 18 frames, while the circle is still closing, must still end at
            // the full 0.6 scale.
            Click("Credits");
            Frames(0.3f);
            Submit();
            Frames(1);
            Assert.Equal(0.6f, Gc.circleMask.localScale.x);
        }

        [Fact]
        public void HelpShowsThenHidesItsPanel()
        {
            Scene.Load();
            Click("Help");
            // Exactly one sound is expected, heartbeats aside, and the panel is looked up by name
            // to see whether it is active.
            Assert.Equal(new[] { "start_btn" }, Sounds());
            Assert.NotNull(GameObject.Find("HelpInfo"));
            Click("Help");
            Assert.Null(GameObject.Find("HelpInfo"));
        }

        [Fact]
        public void HighlightMovesOntoTheHoveredButtonAndHidesWhenLeft()
        {
            Scene.Load();
            var quit = GameObject.Find("Quit");
            // Hovering Quit moves the highlight onto it; Assert.Equal uses the exact Vector3
            // Equals, so both positions must match exactly.
            Engine.Hover(quit);
            var highlight = GameObject.Find("Highlight");
            Assert.Equal(quit.transform.position, highlight.transform.position);
            // Hovering an object that is not a menu button is expected to hide the highlight.
            Engine.Hover(GameObject.Find("Heart"));
            Assert.False(highlight.activeSelf);
        }

        [Fact]
        public void QuitPlaysThePressSoundAndEnds()
        {
            Scene.Load();
            Click("Quit");
            Assert.Equal(new[] { "start_btn" }, Sounds());
            Assert.True(Engine.quit);
        }

        [Fact]
        public void TimerShowsTheElapsedTimeWithoutHours()
        {
            StartGame();
            // Sleeping 20 ms lets the stopwatch started by StartGame pass a measurable time before
            // one frame refreshes the text.
            Thread.Sleep(20);
            Frames(0);
            // Expects minutes and seconds under ten with seven fraction digits and no hours field,
            // such as 00:01.2345678.
            Assert.Matches(@"^00:0\d\.\d{7}$", Gc.uiTexts.timerText.text);
        }
    }
}
