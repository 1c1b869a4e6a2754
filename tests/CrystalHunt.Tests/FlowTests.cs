/*
 * Game-flow tests for losing and restarting, the reward revive, freeing captives, the terminal and
 * moving platforms, pausing, leaving a level with its saved bests, and the end panel. They use the
 * same static Game helpers as the enemy tests. Scene changes are checked through Scene and by
 * counting "scene N loaded" lines, saved progress through Saved, and the UI through Text, Active
 * and Image sprite names. LoseAllLives is the shared setup for the losing tests.
 */
using CrystalHunt.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CrystalHunt.Tests.Game;

namespace CrystalHunt.Tests
{
    public class FlowTests
    {
        /// <summary>
        /// Kills the player with the plant's spores within 10, then waits 1.6 more so that callers
        /// can check the lose panel straight away. Passing 19 gives a level whose Escape leads to
        /// scene 3.
        /// </summary>
        static PlayerScript LoseAllLives(int level = 1)
        {
            PlayerScript player = Level(level);
            OnLedgeBeforeThePlant();
            Assert.True(Until(() => player.dead, 10));
            Play("wait 1.6");
            return player;
        }

        [Fact]
        public void LosingShowsTheLosePanelAndRestartReloadsTheLevel()
        {
            PlayerScript player = LoseAllLives();
            Assert.Equal(0, LevelState.lives);
            Assert.True(Active("losePanel"));
            Assert.Equal("Level 1 failed", Text("loseLabel"));
            // The panel must hide videoButton here, because this run never sent "online". The
            // reward test below does send it.
            Assert.False(Active("videoButton"));
            Assert.True(Printed("analytics levelFailed level=1"));
            Play("click loseRestartButton", "wait 0.6");
            // Two scene 4 loads in all: the restart must load the level's scene again, and lives
            // must be back at 3.
            Assert.Equal(2, Count("scene 4 loaded"));
            Assert.Equal(3, LevelState.lives);
        }

        [Fact]
        public void SpaceRestartsAndEscapeGoesToTheLevelSelectOfTheLevelsWorld()
        {
            LoseAllLives();
            Play("press Space", "release Space", "wait 0.6");
            // The count of 2 is taken before LoseAllLives(19) runs, so that later level does not
            // change it. Escape from level 19 must then land in scene 3, while Escape after level
            // 1's win panel goes to scene 2.
            Assert.Equal(2, Count("scene 4 loaded"));
            LoseAllLives(19);
            Play("press Escape", "release Escape", "wait 0.6");
            Assert.Equal(3, Scene);
        }

        [Fact]
        public void AFinishedRewardVideoRevivesThePlayerWithAHeart()
        {
            Level();
            // "online" is sent first, and a restart from the pause menu plus a wait of 7 comes
            // before the loss, so that videoButton is available when the player dies.
            Play("online", "press P", "wait 0.1", "click pauseRestartButton", "wait 7");
            OnLedgeBeforeThePlant();
            PlayerScript player = MainScript.instance.player;
            Assert.True(Until(() => player.dead, 10));
            Play("wait 1.6", "click videoButton");
            // The finished video must revive the player at once with 1 life and a filled first
            // heart, close the panel and put X("player") back at 0. activeInLevel is only required
            // after a further 2.5.
            Assert.False(player.dead);
            Assert.Equal(1, LevelState.lives);
            Assert.Equal("heartFilled", Get<Image>("heart1").sprite.name);
            Assert.False(Active("losePanel"));
            Assert.Equal(0, X("player"));
            Play("wait 2.5");
            Assert.True(player.activeInLevel);
        }

        [Fact]
        public void FreeingCaptivesCountsAndBlowsPlanksOffTheLastOpensThePortal()
        {
            Level();
            // The first of two captives makes infoLabel start with "1/2". After 1.3 only plank1 is
            // gone and the door stays shut. The second captive removes plank2, shows the portal,
            // opens the door, and brings portalPlankRemove to two printed sounds.
            WalkTo(12);
            Assert.Equal(1, LevelState.captivesSaved);
            Assert.StartsWith("1/2", Text("infoLabel"));
            Play("wait 1.3");
            Assert.False(Get<SpriteRenderer>("plank1").enabled);
            Assert.True(Get<SpriteRenderer>("plank2").enabled);
            Assert.False(ExitDoorScript.instance.doorOpenend);
            WalkTo(14);
            Play("wait 1.3");
            Assert.False(Get<SpriteRenderer>("plank2").enabled);
            Assert.True(Active("portal"));
            Assert.True(ExitDoorScript.instance.doorOpenend);
            Assert.Equal(2, Count("sound portalPlankRemove"));
        }

        [Fact]
        public void TerminalStartsItsPlatformOnceAndThePlatformCarriesThePlayer()
        {
            Level();
            var platform = Get<PlatformController>("platform");
            WalkTo(19.3f);
            // Before E is pressed, X("terminalButton", 1) is 60 and the platform is idle. cyclic
            // is set first so that the last check can wait for the platform to come back below 21.
            Assert.Equal(60, X("terminalButton", 1));
            Assert.False(platform.active);
            float x = X("player");
            platform.cyclic = true;
            Play("press E", "wait 2");
            Assert.True(platform.active);
            Assert.True(Get<TerminalScript>("terminal").used);
            Assert.True(X("platform") > 22);
            // The player must move as far as the platform moved from 20. If the platform is at
            // 22.5, X("player") must have grown by 2.5, to one decimal.
            Assert.Equal(X("platform") - 20, X("player") - x, 1);
            Assert.Equal(0.5f, X("player", 1), 2);
            // A second switch-on by click and the C key must not start the platform again.
            // TerminalScript.SwitchOn only plays platformStart while used is false, so the sound
            // is counted once.
            Play("click terminalButton", "press C", "wait 0.1");
            Assert.Equal(1, Count("sound platformStart"));
            Assert.True(Until(() => X("platform") < 21, 4));
        }

        [Fact]
        public void ThePlayerRidesTheLiftAndTheWheel()
        {
            Level();
            ToExit();
            WalkTo(90.1f);
            // Waits for the lift to be low before jumping on. While riding, X("player", 1) must
            // equal X("liftPlatform", 1) + 0.75 to one decimal.
            Until(() => X("liftPlatform", 1) < 1.3f, 5);
            Play("press UpArrow", "press RightArrow", "wait 0.35", "release RightArrow");
            Assert.True(Until(() => X("liftPlatform", 1) > 4.1f, 3));
            Assert.Equal(X("liftPlatform", 1) + 0.75f, X("player", 1), 1);

            WalkTo(98);
            Until(() => X("wheelPlatform") < 97 && X("wheelPlatform", 1) < 2.7f, 5);
            Play("press UpArrow", "wait 1");
            // Subtracting the two Transform positions gives a Vector3, and the implicit conversion
            // to Vector2 drops z. The offsets taken after 1 of riding and 2 later must match to
            // one decimal on both axes.
            Vector2 offset = GameObject.Find("player").transform.position - GameObject.Find("wheelPlatform").transform.position;
            Play("wait 2");
            Vector2 now = GameObject.Find("player").transform.position - GameObject.Find("wheelPlatform").transform.position;
            Assert.True(X("player", 1) > 4);
            Assert.Equal(offset.x, now.x, 1);
            Assert.Equal(offset.y, now.y, 1);
        }

        [Fact]
        public void PauseStopsTheGameAndContinueResumes()
        {
            PlayerScript player = Level();
            // RightArrow is pressed and never released. Time.timeScale must be 0 while paused and
            // X must not change. After continue, the held key carries the player past the paused
            // value.
            Play("press RightArrow", "press P", "wait 1");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Active("pausePanel"));
            Assert.Equal("Level 1 paused", Text("pauseLabel"));
            float x = X("player");
            Play("wait 1");
            Assert.Equal(x, X("player"));
            Play("click continueButton", "wait 0.5");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Active("pausePanel"));
            Assert.True(X("player") > x);
        }

        [Fact]
        public void ASecondPauseIsIgnoredAndOneContinueResumes()
        {
            Level();
            Play("click pauseButton", "wait 2");
            // levelFade must be darker than 0.5 alpha after 2. A second pause click and a P press
            // must leave the alpha exactly equal, and a single continue must restore timeScale 1
            // and clear gamePaused.
            float shade = Get<Image>("levelFade").color.a;
            Assert.True(shade > 0.5f);
            Play("click pauseButton", "press P", "wait 0.1");
            Assert.Equal(shade, Get<Image>("levelFade").color.a);
            Play("click continueButton");
            Assert.Equal(1, Time.timeScale);
            Assert.False(LevelState.gamePaused);
        }

        [Fact]
        public void LeavingSavesTheLevelAndShowsTheWinPanelThenTheNextLevel()
        {
            PlayerScript player = Level();
            ToExit();
            Assert.Equal(60, X("escapeButton", 1));
            Play("press E", "wait 0.1");
            Assert.True(player.hasLeftLevel);
            // Leaving saves Basevalues as (3575, 9) and Level1 as (3, 3). The next level keeps the
            // score of 3575, and the level select then shows level02 unlocked and level03 still
            // locked.
            Assert.Equal(new Vector2(3575, 9), Saved("Basevalues"));
            Assert.Equal(new Vector2(3, 3), Saved("Level1"));
            Play("wait 2");
            Assert.Equal("Level 1 cleared!", Text("levelClearedLabel"));
            Play("wait 6");
            Assert.Equal("star", Get<Image>("winStar3").sprite.name);
            Assert.Equal("heart", Get<Image>("winHeart3").sprite.name);
            Assert.Equal("03 / 3", Text("gemsCollectedLabel"));
            Assert.Equal("gemGreen", Get<Image>("winGem").sprite.name);
            Play("click nextLevelButton", "wait 0.6");
            Assert.Equal(5, Scene);
            Assert.Equal(3575, LevelState.score);
            Play("wait 6.5", "press P", "wait 0.1", "click pauseLevelSelectButton", "wait 0.6");
            Assert.False(Get<levelMenuIconScript>("level02").locked);
            Assert.True(Get<levelMenuIconScript>("level03").locked);
        }

        [Fact]
        public void ALevelsBestIsNotLoweredByAWorseRun()
        {
            Level();
            // The seeded best (2, 4) against this run's (3, 3) must become (3, 4), the larger
            // value of each pair.
            PlayerPrefsX.SetVector2("Level1", new Vector2(2, 4));
            ToExit();
            Play("press E", "wait 0.1");
            Assert.Equal(new Vector2(3, 4), Saved("Level1"));
        }

        [Fact]
        public void WinPanelSpaceLoadsTheNextLevelOrTheEndPanelAndEscapeTheLevelSelect()
        {
            Level();
            ToExit();
            Play("press E", "wait 4", "press Space", "release Space", "wait 1");
            Assert.Equal(5, Scene);
            // FindLast takes the latest line that starts with "scene" or "text
            // gemsCollectedLabel". It must be the scene 5 load, so no gems label update may follow
            // the start of the next level.
            Assert.Equal("scene 5 loaded", Engine.Lines.FindLast(l => l.StartsWith("scene") || l.StartsWith("text gemsCollectedLabel")));
            Level(22);
            ToExit();
            // On level 22, Space must show endPanel in place of the win panel. Escape after level
            // 1's win panel must go to scene 2.
            Play("press E", "wait 2.5", "press Space", "release Space", "wait 0.6");
            Assert.False(Active("winPanel"));
            Assert.True(Active("endPanel"));
            Level();
            ToExit();
            Play("press E", "wait 2.5", "press Escape", "release Escape", "wait 0.6");
            Assert.Equal(2, Scene);
        }

        [Fact]
        public void EAwayFromAnyDoorOrTerminalDoesNothing()
        {
            PlayerScript player = Level();
            // With the player away from every door and terminal, pressing E and clicking the
            // hidden escapeButton must print that it is hidden. Nothing may happen: no leaving, no
            // platform and no win panel.
            Play("press E", "wait 0.5", "click escapeButton", "wait 2.5");
            Assert.True(Printed("escapeButton is hidden"));
            Assert.False(player.hasLeftLevel);
            Assert.False(Get<PlatformController>("platform").active);
            Assert.False(Active("winPanel"));
        }

        [Fact]
        public void AfterTheLastLevelTheEndPanelShowsTheTotals()
        {
            Level(22);
            ToExit();
            Play("press E", "wait 2.1");
            // After the last level nextLevel stays inactive. nextWorldButton opens the end text
            // with totals of 3 gems, 6 pickups and 2 workers, rateButton prints its store line,
            // and endLevelSelectButton leads to scene 3.
            Assert.False(Active("nextLevel"));
            Play("wait 6", "click nextWorldButton");
            Assert.False(Active("winPanel"));
            string end = Text("endText");
            Assert.Contains("Total gems collected : 3", end);
            Assert.Contains("Total pickups found : 6", end);
            Assert.Contains("Total workers freed : 2", end);
            Assert.Contains("Thank you for playing Crystal Hunt!", end);
            Play("click rateButton");
            Assert.True(Printed("open market://details?id=com.example.crystalhunt"));
            Play("click endLevelSelectButton", "wait 0.6");
            Assert.Equal(3, Scene);
        }
    }
}
