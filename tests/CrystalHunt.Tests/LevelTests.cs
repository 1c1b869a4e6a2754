/*
 * Plays level scenes through Game.Level, which starts the scene and waits 6.5 s for the beam-in.
 * The tests then drive the player with key, touch-button and click commands, and check positions,
 * LevelScript counters, printed "sound ..." lines and UI text. Most tests use the first level's
 * layout, so walking targets such as x 2, 6, 29 or 88.2 are places in that level. Each test starts
 * its own scene, and tests do not run in parallel.
 */
using CrystalHunt.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CrystalHunt.Tests.Game;

namespace CrystalHunt.Tests
{
    public class LevelTests
    {
        [Fact]
        public void LevelStartShowsInfoFadesInBeamsThePlayerInAndShowsControls()
        {
            // Fifth level, counted from Scenes.FirstLevelScene; its info and instruction labels
            // are filled before any time passes.
            Start(Scenes.FirstLevelScene + 4);
            Assert.Equal("Level 05", Text("levelLabel"));
            Assert.Equal("x 02" + System.Environment.NewLine + "x3" + System.Environment.NewLine + "x1", Text("levelInfoLabel"));
            Assert.Equal("Use terminals to activate platforms.", Text("levelInstructionLabel"));
            PlayerScript player = MainScript.instance.player;
            // At 4 s the fade is still up and the player sprite hidden; by 6.5 s both the info
            // panel and the fade are gone, which is why Game.Level waits 6.5 s.
            Play("wait 4");
            Assert.True(Active("fullscreenFade"));
            Assert.False(player.GetComponent<SpriteRenderer>().enabled);
            Play("wait 2.5");
            Assert.False(Active("levelInfo"));
            Assert.False(Active("fullscreenFade"));
            Assert.True(player.activeInLevel && player.GetComponent<SpriteRenderer>().enabled);
            Assert.True(Printed("sound levelMusic"));
            // Both the controls and the pause button are expected to end at y 60.
            Assert.Equal(60, X("controls", 1));
            Assert.Equal(60, X("pauseButton", 1));
        }

        [Fact]
        public void AnAdIsShownBeforeTheFifthLevelStartWhenTheServiceIsReady()
        {
            // The first start counts as one level played.
            Level();
            Play("online");
            // Three restarts raise levelsPlayed to 2, 3 and 4 without an ad, even though the
            // service is online.
            for (int i = 0; i < 3; i++) Play("press P", "wait 0.1", "click pauseRestartButton", "wait 7");
            Assert.False(Printed("ad video shown"));
            Assert.Equal(4, PlayerPrefsX.GetLong("levelsPlayed"));
            // The fifth start shows the ad and resets the counter to 1.
            Play("press P", "wait 0.1", "click pauseRestartButton", "wait 1");
            Assert.True(Printed("ad video shown"));
            Assert.Equal(1, PlayerPrefsX.GetLong("levelsPlayed"));
            // After the ad, the level must still beam the player in.
            Play("wait 6");
            Assert.True(MainScript.instance.player.activeInLevel);
        }

        [Fact]
        public void ArrowsAndTouchButtonsWalkAndStop()
        {
            Level();
            // Half a second of walking moves the player past x 1.
            Play("press RightArrow", "wait 0.5", "release RightArrow", "wait 0.3");
            float x = X("player");
            Assert.True(x > 1);
            // After release the x must hold to two decimals, so the player stops without sliding.
            Play("wait 0.5");
            Assert.Equal(x, X("player"), 2);
            // The touch button walks left like the arrow key, and the player stays on the ground
            // at y 0.5.
            Play("hold leftButton 0.5", "wait 0.3");
            Assert.True(X("player") < x - 1);
            Assert.Equal(0.5f, X("player", 1), 2);
            // A round rock on the ground (layer 9) is a slope to climb, not a wall.
            var rock = new GameObject("rock") { layer = 9 };
            // The rock's centre is 1 ahead at y -0.4, so with radius 0.5 its top is at y 0.1; the
            // player must end more than 1 past that centre.
            rock.transform.position = new Vector3(X("player") + 1, -0.4f, 0);
            rock.AddComponent<CircleCollider2D>().radius = 0.5f;
            Play("press RightArrow", "wait 1");
            Assert.True(X("player") > rock.transform.position.x + 1);
        }

        [Fact]
        public void UpJumpsASecondUpJumpsHigherAndTheStoolHigherStill()
        {
            Level();
            // MaxY runs frames and keeps the highest y; a single jump tops 2.5 and then lands back
            // at 0.5.
            Play("press UpArrow");
            float single = MaxY("player", 1.2f);
            Assert.True(single > 2.5f);
            Assert.Equal(0.5f, X("player", 1), 2);
            // A second press while airborne, plus a jump-button click, must peak more than 1 above
            // the single jump.
            Play("press UpArrow", "wait 0.3", "click jumpButton");
            float twice = MaxY("player", 1.5f);
            Assert.True(twice > single + 1);
            Assert.Equal(0.5f, X("player", 1), 2);
            // Walking left onto the stool must beat the double jump and play the stool jump sound.
            Play("press LeftArrow", "wait 0.6", "release LeftArrow");
            Assert.True(MaxY("player", 1) > twice);
            Assert.True(Printed("sound playerStoolJumpClip"));
        }

        [Fact]
        public void ShootingFiresABulletTheWayThePlayerFacesAndCountsBullets()
        {
            Level();
            // A short left tap turns the player left, so the bullet spawns more than 0.5 to the
            // left.
            Play("press LeftArrow", "wait 0.1", "release LeftArrow", "press X", "wait 0.3");
            GameObject bullet = GameObject.Find("bullet(Clone)");
            Assert.True(bullet.transform.position.x < X("player") - 0.5f);
            Assert.Equal("0/2" + System.Environment.NewLine + "00/3" + System.Environment.NewLine + "02", Text("infoLabel"));
            Assert.Equal(1, LevelState.bulletsFired);
            // The shoot button fires a second shot, leaving 1 bullet, so the level starts with 3.
            Play("click shootButton", "wait 0.1");
            Assert.Equal(1, LevelState.bullets);
        }

        [Fact]
        public void WithNoBulletsOnlyTheEmptyClickSounds()
        {
            Level();
            // Three shots empty the 3 bullets.
            Play("press X", "wait 0.1", "press X", "wait 0.1", "press X", "wait 0.1");
            Assert.Equal(0, LevelState.bullets);
            // Cleared so only the fourth press's sounds are checked; an empty shot does not raise
            // bulletsFired.
            ClearLines();
            Play("press X", "wait 0.1");
            Assert.True(Printed("sound playerShootEmpty"));
            Assert.False(Printed("sound playerShoot"));
            Assert.Equal(3, LevelState.bulletsFired);
        }

        [Fact]
        public void PickupsAddTheirScoreOnce()
        {
            // Scores are running totals: 150 at x 2, 700 at x 6, 1200 at x 8 and 1950 at x 10.
            Level();
            WalkTo(2);
            Assert.Equal(150, LevelState.score);
            Assert.Equal("0/2" + System.Environment.NewLine + "01/3" + System.Environment.NewLine + "03", Text("infoLabel"));
            WalkTo(6);
            Assert.Equal(450 + 250, LevelState.score);
            Assert.Equal(9, LevelState.bullets);
            WalkTo(8);
            Assert.Equal(700 + 500, LevelState.score);
            Assert.True(Active("score500(Clone)"));
            WalkTo(10);
            // Waits so the last pickup finishes and its object is gone before the score is read.
            Play("wait 0.6");
            Assert.Equal(1200 + 750, LevelState.score);
            Assert.False(Active("cherry"));
            Assert.False(Active("gem1"));
            // Walking back over the taken pickups must add nothing, so 1950 stays.
            WalkTo(1);
            Assert.Equal(1950, LevelState.score);
            Assert.Equal(3, LevelState.gemsCollected);
            Assert.Equal(3, LevelState.pickupsTaken);
            // Past the lever, three more pickups bring the total to 3575 and pickupsTaken to 6.
            PastLever(0.6f);
            WalkTo(29);
            Assert.Equal(1950 + 500, LevelState.score);
            WalkTo(31);
            Assert.Equal(2450 + 750, LevelState.score);
            WalkTo(33);
            Assert.Equal(3200 + 375, LevelState.score);
            Assert.Equal(6, LevelState.pickupsTaken);
        }
    
        [Fact]
        public void HeroCloudNearTheDoorShowsTheCaptivesStillToFree()
        {
            Level();
            Play("press RightArrow");
            // Until returns as soon as x is reached, so each jump is pressed at a fixed place: at
            // 12.7 and 24.5 to clear the way, and stopping at 88.2 near the door.
            Until(() => X("player") >= 12.7f, 10);
            Play("press UpArrow");
            Until(() => X("player") >= 24.5f, 10);
            Play("press UpArrow");
            Until(() => X("player") >= 88.2f, 30);
            Play("release RightArrow", "wait 0.5");
            // Only one captive is freed on this route, so the cloud shows icon 1 and hides icon 2,
            // and pressing E does not leave the level.
            Assert.Equal(1, LevelState.captivesSaved);
            Assert.True(Active("heroCloud"));
            Assert.True(Get<SpriteRenderer>("cloudCaptive1").enabled);
            Assert.False(Get<SpriteRenderer>("cloudCaptive2").enabled);
            Play("press E", "wait 0.5");
            Assert.False(MainScript.instance.player.hasLeftLevel);
            // Walking back to x 80 takes the player out of the cloud's range.
            WalkTo(80);
            Assert.False(Active("heroCloud"));
        }

        [Fact]
        public void CameraFollowsThePlayerWithinTheLevelsBoundsAndTheFogDrifts()
        {
            Level();
            // Read before walking so drift can be detected.
            Vector2 fog = Get<Renderer>("fog").material.mainTextureOffset;
            WalkTo(12);
            // When walking right, the camera leads the player by more than 3.
            Assert.True(X("mainCamera") > X("player") + 3);
            Assert.NotEqual(fog, Get<Renderer>("fog").material.mainTextureOffset);
            PastLever(26);
            Assert.True(X("player") > 101);
            // The camera stays within 93 to 102.5 - 5.5 + 2 = 99 while the player is beyond 101.
            Assert.InRange(X("mainCamera"), 93, 102.5f - 5.5f + 2);
        }

        [Fact]
        public void SoundsPlayWhileSoundIsOnAndMusicWhileMusicIsOn()
        {
            Level();
            Assert.True(Get<AudioSource>("gameMusic").isPlaying);
            Play("press UpArrow", "wait 1");
            // One jump gives one jump sound; with sound off, a second jump must not add another.
            Assert.Equal(1, Count("sound playerJumpClip"));
            Play("press P", "wait 0.1", "click pauseSoundButton");
            Assert.True(Get<Image>("noSound").enabled);
            Play("click continueButton", "press UpArrow", "wait 1");
            Assert.Equal(1, Count("sound playerJumpClip"));

            Play("press P", "wait 0.1", "click pauseMusicButton");
            Assert.True(Get<Image>("noMusic").enabled);
            // soundMusic holds sound in x and music in y; both are now off, so it is (0, 0).
            Assert.Equal(Vector2.zero, Saved("soundMusic"));
            Play("click pauseRestartButton", "wait 7");
            Assert.True(MainScript.instance.player.activeInLevel);
            Assert.False(Get<AudioSource>("gameMusic").isPlaying);
            // The restart with music off starts no music, so levelMusic was printed only once, by
            // the first start.
            Assert.Equal(1, Count("sound levelMusic"));
        }

        [Fact]
        public void GemsAndRotatorsTurnPlantsGlowAndParticlesRemoveThemselves()
        {
            Level();
            // Rotations and glow alpha are taken before walking; after the walk each must have
            // changed.
            Quaternion gem = GameObject.Find("gem3").transform.rotation, rotator = GameObject.Find("rotator").transform.rotation;
            Color glow = Get<Renderer>("plantGlow").material.GetColor("_TintColor");
            WalkTo(2);
            Assert.NotEqual(gem.w, GameObject.Find("gem3").transform.rotation.w);
            Assert.NotEqual(rotator.w, GameObject.Find("rotator").transform.rotation.w);
            Assert.NotEqual(glow.a, Get<Renderer>("plantGlow").material.GetColor("_TintColor").a);
            // The pickup at x 2 spawns a plusOne effect, which must remove itself within a second.
            Assert.True(Active("plusOne(Clone)"));
            Play("wait 1");
            Assert.False(Active("plusOne(Clone)"));
        }
    }
}
