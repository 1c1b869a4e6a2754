/*
 * Covers the splash scene (0), the main menu (1) and the two level select scenes (2 and 3). The
 * tests check timed scene changes and the sound and music switches, which are saved under
 * soundMusic with sound in x and music in y. They also check data deletion, the credits and rating
 * panels, quitting, and the menu's background motion. Saved values are seeded or read through
 * PlayerPrefsX, and effects outside the game are checked through Engine's printed lines and
 * QuitRequested.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CrystalHunt.Tests.Game;

namespace CrystalHunt.Tests
{
    public class MenuTests
    {
        [Fact]
        public void SplashFadesInAndOutThenLoadsTheMainMenu()
        {
            Start(0);
            // At 1.7 s the fade-in is finished; at 3.0 s it has faded out past alpha 0.8 but the
            // scene is still 0, and the menu loads by 3.3 s.
            Play("wait 1.7");
            Assert.False(Active("fullscreenFade"));
            Play("wait 1.3");
            Assert.True(Get<Image>("fullscreenFade").color.a > 0.8f);
            Assert.Equal(0, Scene);
            Play("wait 0.3");
            Assert.Equal(1, Scene);
        }

        [Fact]
        public void StartPortalAndBackButtonsSwitchScenes()
        {
            Start(1);
            // Each button switch takes up to 1.1 s; the portal button toggles between 2 and 3, and
            // back returns to the menu.
            Play("click startButton", "wait 1.1");
            Assert.Equal(2, Scene);
            Play("click portalButton", "wait 1.1");
            Assert.Equal(3, Scene);
            Play("click portalButton", "wait 1.1");
            Assert.Equal(2, Scene);
            Play("click backButton", "wait 1.1");
            Assert.Equal(1, Scene);
        }

        [Fact]
        public void SoundAndMusicSwitchesAreSavedAndShownAndStopTheMenuMusic()
        {
            Start(1);
            AudioSource music = Get<AudioSource>("menuMusic");
            Assert.True(music.isPlaying);
            Play("click soundButton", "click musicButton");
            // Both switches off give (0, 0).
            Assert.Equal(new Vector2(0, 0), Saved("soundMusic"));
            Assert.True(Get<Image>("noSound").enabled && Get<Image>("noMusic").enabled);
            Assert.False(music.isPlaying);

            // The same menuMusic source is checked after going to scene 2 and back, so it is
            // expected to survive the switch and stay silent, with both switch images still shown.
            Play("click startButton", "wait 1.1", "click backButton", "wait 1.1");
            Assert.True(Get<Image>("noSound").enabled && Get<Image>("noMusic").enabled);
            Assert.False(music.isPlaying);
            Play("click musicButton");
            Assert.True(music.isPlaying);
            // Turning music back on sets only y, giving (0, 1).
            Assert.Equal(new Vector2(0, 1), Saved("soundMusic"));
        }

        [Fact]
        public void DeleteGameDataResetsScoresAndSwitchesAndLocksLevelTwo()
        {
            Start(1);
            // Seeded values, plus sound turned off, show that deletion clears scores and resets
            // both switches to on (1, 1).
            PlayerPrefsX.SetVector2("Level1", new Vector2(3, 3));
            PlayerPrefsX.SetVector2("Basevalues", new Vector2(2000, 9));
            Play("click soundButton", "click deleteDataButton");
            Assert.Equal(Vector2.zero, Saved("Level1"));
            Assert.Equal(Vector2.zero, Saved("Basevalues"));
            Assert.Equal(Vector2.one, Saved("soundMusic"));
            Assert.False(Get<Image>("noSound").enabled);

            // With level 1's value cleared, level 2 is locked again and shows its planks.
            Play("click startButton", "wait 1.1");
            Assert.True(Get<levelMenuIconScript>("level02").locked);
            Assert.True(Get<Image>("level02Plank1").enabled);
        }

        [Fact]
        public void CreditsPanelFadesInScrollsAndCloses()
        {
            Start(1);
            Assert.False(Active("creditsPanel"));
            Play("click creditsButton", "wait 0.4");
            Assert.True(Active("creditsPanel"));
            // Taken 0.4 s after opening; 0.4 s later the fade must be more opaque and the text
            // higher.
            float fade = Get<Image>("creditsFade").color.a;
            float y = X("creditsText", 1);
            Play("wait 0.4");
            Assert.True(Get<Image>("creditsFade").color.a > fade);
            Assert.True(X("creditsText", 1) > y);
            Play("click closeCreditsButton");
            Assert.False(Active("creditsPanel"));
        }

        [Theory]
        [InlineData("rateYesButton", RatingTypes.rate)]
        [InlineData("rateMaybeButton", RatingTypes.reminder)]
        [InlineData("rateNoButton", RatingTypes.norating)]
        public void RatingAnswersAreStoredAndClosePanel(string button, RatingTypes stored)
        {
            Start(1);
            Play("click ratingButton");
            Assert.True(Active("ratingPanel"));
            Play("click " + button);
            // Each answer is stored as the enum's value under ratingChoice; -1 is the default when
            // nothing was stored.
            Assert.Equal((long)stored, PlayerPrefsX.GetLong("ratingChoice", -1));
            // Only the yes answer prints an "open" line for the store page.
            Assert.Equal(stored == RatingTypes.rate, Printed("open market://details?id=nl.qualenor.crystalhunt"));
            Assert.False(Active("ratingPanel"));
        }

        [Fact]
        public void QuitAsksToQuitAndVersionIsShown()
        {
            Start(1);
            Assert.Equal("v.1.1.1", Text("versionLabel"));
            // Quitting only sets Engine.QuitRequested, so the test can see it without ending the
            // run.
            Assert.False(Engine.QuitRequested);
            Play("click quitButton");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void BatsFlyToNewPlacesAndNebulaScrolls()
        {
            Start(1);
            Transform bat = GameObject.Find("bat1").transform, destination = GameObject.Find("batDestination1").transform;
            // Both the bat's start and its target are local positions.
            Vector3 target = destination.localPosition, from = bat.localPosition;
            Play("wait 1");
            // After 1 s the bat is nearer its target; by 6.5 s the target has moved, and the
            // nebula's texture offset has gone below 0 in x.
            Assert.True(Vector3.Distance(bat.localPosition, target) < Vector3.Distance(from, target));
            Play("wait 5.5");
            Assert.NotEqual(target, destination.localPosition);
            Assert.True(GameObject.Find("nebula").GetComponent<Renderer>().material.mainTextureOffset.x < 0);
        }
    }
}
