using CrystalHunt.Example;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static CrystalHunt.Tests.Game;

namespace CrystalHunt.Tests
{
    public class FlowTests
    {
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
            Assert.False(Active("videoButton"));
            Assert.True(Printed("analytics levelFailed level=1"));
            Play("click loseRestartButton", "wait 0.6");
            Assert.Equal(2, Count("scene 4 loaded"));
            Assert.Equal(3, LevelState.lives);
        }

        [Fact]
        public void SpaceRestartsAndEscapeGoesToTheLevelSelectOfTheLevelsWorld()
        {
            LoseAllLives();
            Play("press Space", "release Space", "wait 0.6");
            Assert.Equal(2, Count("scene 4 loaded"));
            LoseAllLives(19);
            Play("press Escape", "release Escape", "wait 0.6");
            Assert.Equal(3, Scene);
        }

        [Fact]
        public void AFinishedRewardVideoRevivesThePlayerWithAHeart()
        {
            Level();
            Advertisement.Initialize("test");
            OnLedgeBeforeThePlant();
            PlayerScript player = MainScript.instance.player;
            Assert.True(Until(() => player.dead, 10));
            Play("wait 1.6", "click videoButton");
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
            Assert.Equal(60, X("terminalButton", 1));
            Assert.False(platform.active);
            float x = X("player");
            Play("press E", "wait 2");
            Assert.True(platform.active);
            Assert.True(Get<TerminalScript>("terminal").used);
            Assert.True(X("platform") > 22);
            Assert.Equal(X("platform") - 20, X("player") - x, 1);
            Assert.Equal(0.5f, X("player", 1), 2);
            Play("click terminalButton", "press C", "wait 0.1");
            Assert.Equal(1, Count("sound platformStart"));
        }

        [Fact]
        public void VerticalAndCircularPlatformsMoveAlongTheirWayPoints()
        {
            Start(Scenes.FirstLevelScene);
            float low = 99, high = 0;
            Until(() =>
            {
                low = System.Math.Min(low, X("liftPlatform", 1)); high = System.Math.Max(high, X("liftPlatform", 1));
                Vector2 wheel = GameObject.Find("wheelPlatform").transform.position;
                Assert.Equal(1.5f, Vector2.Distance(wheel, new Vector2(84, 6.5f)), 2);
                return false;
            }, 6);
            Assert.Equal(4, low, 1);
            Assert.Equal(7, high, 1);
            Assert.Equal(91, X("liftPlatform"));
        }

        [Fact]
        public void PauseStopsTheGameAndContinueResumes()
        {
            PlayerScript player = Level();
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
            float shade = Get<Image>("levelFade").color.a;
            Assert.True(shade > 0.5f);
            Play("click pauseButton", "press P", "wait 0.1");
            Assert.Equal(shade, Get<Image>("levelFade").color.a);
            Play("click continueButton");
            Assert.Equal(1, Time.timeScale);
            Assert.False(LevelState.gamePaused);
        }

        [Fact]
        public void PausePanelSwitchesSoundAndMusicAndGoesToLevelSelect()
        {
            Level();
            Play("press P", "wait 0.1", "click pauseSoundButton", "click pauseMusicButton");
            Assert.False(MainScript.instance.soundEnabled);
            Assert.False(Get<AudioSource>("gameMusic").isPlaying);
            Assert.True(Get<Image>("noSound").enabled && Get<Image>("noMusic").enabled);
            Assert.Equal(Vector2.zero, Saved("soundMusic"));
            Play("click pauseLevelSelectButton", "wait 0.6");
            Assert.Equal(2, Scene);
        }

        [Fact]
        public void LeavingSavesTheLevelAndShowsTheWinPanelThenTheNextLevel()
        {
            PlayerScript player = Level();
            ToExit();
            Assert.Equal(60, X("escapeButton", 1));
            Play("press E", "wait 0.1");
            Assert.True(player.hasLeftLevel);
            Assert.Equal(new Vector2(1950, 9), Saved("Basevalues"));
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
            Assert.Equal(1950, LevelState.score);
            Play("wait 6.5", "press P", "wait 0.1", "click pauseLevelSelectButton", "wait 0.6");
            Assert.False(Get<levelMenuIconScript>("level02").locked);
            Assert.True(Get<levelMenuIconScript>("level03").locked);
        }

        [Fact]
        public void ALevelsBestIsNotLoweredByAWorseRun()
        {
            Level();
            PlayerPrefsX.SetVector2("Level1", new Vector2(2, 4));
            ToExit();
            Play("press E", "wait 0.1");
            Assert.Equal(new Vector2(3, 4), Saved("Level1"));
        }

        [Fact]
        public void WinPanelSpaceLoadsTheNextLevelAndEscapeTheLevelSelect()
        {
            Level();
            ToExit();
            Play("press E", "wait 2.5", "press Space", "release Space", "wait 0.6");
            Assert.Equal(5, Scene);
            Level();
            ToExit();
            Play("press E", "wait 2.5", "press Escape", "release Escape", "wait 0.6");
            Assert.Equal(2, Scene);
        }

        [Fact]
        public void EAwayFromAnyDoorOrTerminalDoesNothing()
        {
            PlayerScript player = Level();
            Play("press E", "wait 0.5", "press C", "wait 2.5");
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
            Assert.False(Active("nextLevel"));
            Play("wait 6", "click nextWorldButton");
            Assert.False(Active("winPanel"));
            string end = Text("endText");
            Assert.Contains("Total gems collected : 3", end);
            Assert.Contains("Total pickups found : 3", end);
            Assert.Contains("Total workers freed : 2", end);
            Assert.Contains("Thank you for playing Crystal Hunt!", end);
            Play("click rateButton");
            Assert.True(Printed("open market://details?id=com.example.crystalhunt"));
            Play("click endLevelSelectButton", "wait 0.6");
            Assert.Equal(3, Scene);
        }
    }
}
