/*
 * Follows a seeded game from the menu through play to its end and back to a new game, using the
 * Play helpers to step frames, press keys and place the player. The checks cover arrow volleys and
 * their reuse, walking and blocking, arrows that hit the player or reach the heart, the power,
 * warnings when the player leaves the circle, the heart breaking, the return to the menu, the idle
 * heartbeat and the camera shake at the start. Each check reads the effects through the
 * GameController singleton, the sound list, animator clips and the circle mask scale.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Talrovio.GH.Tests.Play;

namespace Talrovio.GH.Tests
{
    public class PlayTests
    {
        [Fact]
        public void VolleysLeaveTheCircleForTheHeartAndReuseFinishedArrows()
        {
            StartGame();
            // StartGame has already run 66 frames; 108 more show no arrows, and 12 after that
            // bring the first volley of three, each between 1.45 and 1.5 from the origin.
            Frames(1.8f);
            Assert.Empty(Arrows());
            Frames(0.2f);
            var first = Arrows();
            Assert.Equal(3, first.Length);
            Assert.All(first, a => Assert.InRange(a.transform.position.magnitude, 1.45f, 1.5f));
            // A further 60 frames must take every one of those arrows inward, below 1.45.
            Frames(1);
            Assert.All(first, a => Assert.True(a.transform.position.magnitude < 1.45f));
            // After 360 more frames at least one of the first arrow objects is expected back
            // beyond 1.4, fired again in a later volley.
            Frames(6);
            Assert.Contains(Arrows(), a => first.Contains(a) && a.transform.position.magnitude > 1.4f);
        }

        [Fact]
        public void WalkingMovesFacesAndIdlesAndBlockingSlowsIt()
        {
            StartGame();
            // 30 frames of A reach x -0.5, one unit per second, with the walk and smoke clips
            // playing.
            Press(KeyCode.A, 0.5f);
            Assert.Equal(-0.5f, Gc.player.transform.position.x, 3);
            Assert.Equal("player_walk_left", Clip(Gc.player.anim));
            Assert.Equal("player_walk_smoke", Clip(Gc.player.transform.Find("SmokeAnim").GetComponent<Animator>()));
            Frames(0.5f);
            Assert.Equal("player_idle_left_down", Clip(Gc.player.anim));
            // J is held for one frame to block; 15 frames of W then move y from -0.5 to -0.45
            // only, a fifth of the walking speed.
            Press(KeyCode.J);
            Press(KeyCode.W, 0.25f);
            Assert.Equal(-0.45f, Gc.player.transform.position.y, 3);
        }

        [Fact]
        public void BlockingCatchesArrowsAndCountsTheCombo()
        {
            StartGame();
            Frames(2);
            var arrows = Arrows();
            // The nearest arrow is placed 0.15 beyond the player toward the heart, and J is
            // pressed for one frame so that the block meets it.
            PlaceAhead(arrows[0], 0.15f);
            Press(KeyCode.J);
            Assert.Equal(1, Gc.blockCount);
            // A blocked arrow leaves hp at its starting 75 and starts the combo at 1, shown as x1.
            Assert.Equal(75, Gc.heart.hp);
            Assert.True(Gc.uiTexts.xText.gameObject.activeSelf && Gc.uiTexts.blockCountText.gameObject.activeSelf);
            Assert.Equal("x1", Gc.uiTexts.xText.text + Gc.uiTexts.blockCountText.text);
            Assert.Contains("block_perfect", Sounds());
            Assert.True(Gc.shake.ShakeElapsedTime > 0);
            Assert.Equal("player_ding", Clip(Gc.player.anim));
            Assert.Equal("new_minus_arrow", Clip(arrows[0].anim));
            Assert.Single(GameController.FindObjectsOfType<RandomBrokenArrow>());
            // The second arrow meets the player one frame later with no new press; hp is expected
            // to rise to 76 and the combo to reach 2.
            PlaceAhead(arrows[1], 0.15f);
            Frames(0);
            Assert.Equal(76, Gc.heart.hp);
            Assert.Equal(2, Gc.blockCount);
        }

        [Fact]
        public void AnArrowHittingThePlayerWhoDoesNotBlockHurts()
        {
            StartGame();
            Frames(2);
            var arrow = Arrows()[0];
            // With a 0.1 gap and no block, a single frame must let the arrow hit the player.
            PlaceAhead(arrow, 0.1f);
            Vector3 before = Gc.player.transform.position;
            Frames(0);
            // The hit shrinks the circle from 0.6 by 0.0002, pushes the player back 0.05 and
            // resets the combo.
            Assert.Equal(0.5998f, Gc.circleMask.localScale.x, 5);
            Assert.False(Gc.uiTexts.blockCountText.gameObject.activeSelf);
            Assert.Equal(0, Gc.blockCount);
            Assert.Contains("block_none", Sounds());
            Assert.Equal(0.05f, Vector3.Distance(before, Gc.player.transform.position), 4);
            // The player's animator is paused at speed 0 and resumes at 1 after 12 frames.
            Assert.Equal(0f, Gc.player.anim.speed);
            Assert.Equal("minus_arrow_break", Clip(arrow.anim));
            Assert.Contains(GameController.FindObjectsOfType<RandomBrokenArrow>(), b => Gc.bloods.Contains(b.GetComponent<SpriteRenderer>().sprite));
            Frames(0.2f);
            Assert.Equal(1f, Gc.player.anim.speed);
        }

        [Fact]
        public void AnArrowReachingTheHeartTakesHpAndShowsIt()
        {
            StartGame();
            // Steps up to 600 frames until some arrow reaches the heart and changes hp from its
            // starting 75.
            for (int i = 0; i < 600 && Gc.heart.hp == 75; i++)
            {
                Frames(0);
            }
            Assert.Equal(74, Gc.heart.hp);
            Assert.Contains("heart_attacked_01", Sounds());
            Assert.Equal("heart_attacked", Clip(Gc.heart.anim));
            // The heart animator speed follows hp over 75, here 74/75, and the hp text is drawn
            // larger than 30.
            Assert.Equal(74 / 75f, Gc.heart.anim.speed);
            Assert.Equal(0.5998f, Gc.circleMask.localScale.x, 5);
            Assert.Equal("74", Gc.uiTexts.hpText.text);
            Assert.True(Gc.uiTexts.hpText.fontSize > 30);
            // 21 frames later the heart is back on its normal clip.
            Frames(0.35f);
            Assert.Equal("Heart", Clip(Gc.heart.anim));
        }

        [Fact]
        public void PowerBreaksEveryArrowAndResetsHeartAndCircle()
        {
            StartGame();
            Frames(2);
            // Setting hp to 150 allows the power, and setting the mask to 0.5 makes its reset to
            // 0.6 visible.
            Gc.heart.hp = 150;
            Gc.circleMask.localScale = new Vector3(0.5f, 0.5f, 1);
            var arrows = Arrows();
            Press(KeyCode.Space);
            Assert.Contains("use_power", Sounds());
            Assert.All(arrows, a => Assert.Equal("new_minus_arrow", Clip(a.anim)));
            // Each arrow in flight must leave one broken arrow, and hp is expected back at 75.
            Assert.Equal(arrows.Length, GameController.FindObjectsOfType<RandomBrokenArrow>().Length);
            Assert.Equal("75", Gc.uiTexts.hpText.text);
            Frames(0.2f);
            Assert.Equal(0.6f, Gc.circleMask.localScale.x);
        }

        [Fact]
        public void WalkingOutOfTheCircleWarnsOncePerCrossing()
        {
            StartGame();
            // 66 frames of D take the player out, and 18 more stay outside; both presses together
            // must give a single warning.
            Press(KeyCode.D, 1.1f);
            Press(KeyCode.D, 0.3f);
            Assert.Equal(new[] { "dangerous" }, Sounds());
            // Walking back in for 60 frames is silent, and crossing out again gives one new
            // warning.
            Press(KeyCode.A, 1);
            Assert.Empty(Sounds());
            Press(KeyCode.D, 1);
            Assert.Equal(new[] { "dangerous" }, Sounds());
        }

        [Fact]
        public void HeartBreakEndsTheGameAndShowsTheDeathImage()
        {
            StartGame();
            Frames(2);
            // 75 plus 175 is 250, which breaks the heart, stops the shooter and clears every
            // arrow.
            Gc.heart.ChangeHp(175);
            Assert.Equal("HeartBreak", Clip(Gc.heart.anim));
            Assert.Equal(new[] { "heart_break" }, Sounds());
            Assert.False(Gc.isStart || Gc.shooter.gameObject.activeSelf);
            Assert.StartsWith("player_die_", Clip(Gc.player.anim));
            Assert.Empty(GameController.FindObjectsOfType<Arrow>());
            Assert.True(Gc.button.button.interactable);
            // The circle closes to 0 within 60 frames, and after 60 more the death image is fully
            // white with two hints played.
            Frames(1);
            Assert.Equal(0f, Gc.circleMask.localScale.x);
            Frames(1);
            Assert.Equal(Color.white, Gc.uiTexts.deadImage.color);
            Assert.Equal(new[] { "deadHint", "deadHint" }, Sounds());
            Assert.Same(Gc.uiTexts.returnBtn, EventSystem.current.currentSelectedGameObject);
        }

        [Fact]
        public void ReturnRestoresTheMenuAndANewGameStarts()
        {
            StartGame();
            // One arrow is popped from the pool; hp then goes to 95 and down to 35, which ends the
            // game.
            Gc.arrowPool.Pop();
            Gc.heart.ChangeHp(20);
            Gc.heart.ChangeHp(-60);
            Frames(2);
            // Submit clicks the selected object, expected here to be the return button, which
            // brings the menu back and resets the texts.
            Submit();
            Assert.Equal("move_in", Clip(Gc.mainUI.anim));
            Assert.Equal("75", Gc.uiTexts.hpText.text);
            Assert.False(Gc.uiTexts.spaceFlash.activeSelf || Gc.uiTexts.gameObject.activeSelf);
            Assert.Empty(GameController.FindObjectsOfType<RandomBrokenArrow>());
            Assert.Equal("StartGame", EventSystem.current.currentSelectedGameObject.name);
            Frames(1);
            Assert.Equal(0.6f, Gc.circleMask.localScale.x);
            // The menu now selects StartGame, so a second Submit and 66 frames start a new game.
            Submit();
            Frames(1.1f);
            Assert.True(Gc.isStart && !Gc.player.dead && Gc.uiTexts.gameObject.activeSelf);
            Assert.False(Gc.uiTexts.returnBtn.activeSelf);
        }

        [Fact]
        public void TheHeartBeatsWithItsSoundsFasterAsHpRises()
        {
            Scene.Load();
            Frames(1);
            // Sounds(true) keeps the heartbeats: at hp 75 one pair plays in 60 frames.
            Assert.Equal(new[] { "heartAudio_01", "heartAudio_02" }, Sounds(true));
            // At hp 150 two pairs play in the same 60 frames.
            Gc.heart.ChangeHp(75);
            Frames(1);
            Assert.Equal(new[] { "heartAudio_01", "heartAudio_02", "heartAudio_01", "heartAudio_02" }, Sounds(true));
        }

        [Fact]
        public void TheFallDownShakesTheCameraForAWhile()
        {
            Scene.Load();
            Click("StartGame");
            var noise = Gc.shake.VirtualCamera.GetCinemachineComponent<Cinemachine.CinemachineBasicMultiChannelPerlin>();
            // 33 frames into the fall-down the noise runs at amplitude 1.2 and frequency 2; 24
            // frames later the amplitude is 0.
            Frames(0.55f);
            Assert.Equal(1.2f, noise.m_AmplitudeGain);
            Assert.Equal(2f, noise.m_FrequencyGain);
            Frames(0.4f);
            Assert.Equal(0f, noise.m_AmplitudeGain);
        }
    }
}
