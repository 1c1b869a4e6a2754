/*
 * Checks the level select screens. The icons are built from saved per-level values. Locked levels
 * show planks and ignore clicks. Drags do not count as clicks. A click on an open icon loads its
 * level after a short delay. Tests either come from the main menu (scene 1) or start straight in a
 * select scene (2 or 3) with nothing saved.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CrystalHunt.Tests.Game;

namespace CrystalHunt.Tests
{
    public class LevelSelectTests
    {
        [Fact]
        public void IconsShowNumberGemsAndStarsAndAClickLoadsTheLevel()
        {
            Start(1);
            // Saved before the menu is left, so the select screen reads it when it builds the
            // icons: with (3, 2) the icon is expected to show "3 / 3", star 2 as closedStar and
            // star 3 as openStar.
            PlayerPrefsX.SetVector2("Level1", new Vector2(3, 2));
            Play("click startButton", "wait 1.1");
            Assert.Equal("1", Text("level01Label"));
            Assert.Equal("3 / 3", Text("level01Gems"));
            Assert.Equal("greenGem", Get<Image>("level01GemIcon").sprite.name);
            Assert.Equal("closedStar", Get<Image>("level01Star2").sprite.name);
            Assert.Equal("openStar", Get<Image>("level01Star3").sprite.name);
            Assert.False(Get<Image>("level01Plank1").enabled);
            // Level 2 opens because level 1 has a saved value, while level 3 stays locked because
            // level 2 has none.
            Assert.False(Get<levelMenuIconScript>("level02").locked);
            Assert.True(Get<levelMenuIconScript>("level03").locked);

            // After one second the scene is still 2 but the menu music is gone; the level scene
            // (5) only follows 0.2 s later.
            Play("click level02", "wait 1");
            Assert.Equal(2, Scene);
            Assert.False(Active("menuMusic"));
            Play("wait 0.2");
            Assert.Equal(5, Scene);
        }

        [Fact]
        public void LockedLevelShowsPlanksAndIgnoresClicks()
        {
            // Started directly in scene 2 with no saved values, so level 2 is locked.
            Start(2);
            Assert.True(Get<Image>("level02Plank1").enabled);
            Assert.False(Get<Text>("level02Gems").enabled);
            Play("click level02", "wait 2");
            Assert.Equal(2, Scene);
            Assert.True(Active("menuMusic"));
        }

        [Fact]
        public void ADragIsNoClick()
        {
            Start(2);
            // One drag goes from icon to icon and one stays on the same icon; neither may load a
            // level.
            Play("drag level01 level02", "drag level01 level01", "wait 2");
            Assert.Equal(2, Scene);
            Assert.True(Active("menuMusic"));
        }

        [Fact]
        public void WorldTwoStartsOpenAtLevelNineteen()
        {
            // Scene 3 is reached from scene 2 by the portal button, and its first level is open
            // with nothing saved.
            Start(3);
            Assert.False(Get<levelMenuIconScript>("level19").locked);
            Assert.True(Get<levelMenuIconScript>("level20").locked);
            Play("click level19", "wait 1.2");
            Assert.Equal(22, Scene);
        }
    }
}
