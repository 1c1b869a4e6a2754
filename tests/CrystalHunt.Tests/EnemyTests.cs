/*
 * Enemy and hazard tests that drive a level through the shared Game helpers and then check enemy
 * fields, LevelState counters, component flags and printed lines. Each test begins with Level() or
 * Start(...), sends input and waits with Play, and polls with Until, whose bool result is asserted
 * where the outcome matters. In a few tests Until's result is ignored and its predicate only
 * samples values over the waiting span. Scores and lives are read before the action they are
 * checked against, so the asserts measure that action's change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CrystalHunt.Tests.Game;

namespace CrystalHunt.Tests
{
    public class EnemyTests
    {
        [Fact]
        public void ShotWalkerFlashesLosesHealthAndDiesWithItsScore()
        {
            Level();
            OnLedge();
            var walker = Get<EnemyScript>("walker");
            int score = LevelState.score;
            Play("press X");
            Assert.True(Until(() => walker.health == 1, 2));
            Assert.Equal("hit", walker.GetComponent<SpriteRenderer>().material.name);
            Play("wait 0.5", "press X");
            Assert.True(Until(() => walker.health == 0, 2));
            Assert.Equal(score + 500, LevelState.score);
            Assert.Equal(1, LevelState.enemyKilled);
            Assert.Contains("isDying", walker.GetComponent<Animator>().triggers);
        }

        [Fact]
        public void ShotSquidDiesWithItsScoreAndThrowsItsEyes()
        {
            Level();
            PastLever(1.5f);
            int score = LevelState.score;
            // Each round goes up, shoots and waits. The Until after it waits at most 1 for
            // X("player", 1) to drop below 0.51, and its result is ignored, so the second round
            // runs even if that never happens.
            for (int shot = 0; shot < 2; shot++)
            {
                Play("press UpArrow", "wait 0.2", "press X", "wait 0.3");
                Until(() => X("player", 1) < 0.51f, 1);
            }
            // The score must rise by exactly 250 over both rounds and the squid must be inactive.
            // The thrown eye is checked through its clone's nonzero Rigidbody2D velocity.
            Assert.Equal(score + 250, LevelState.score);
            Assert.False(Active("squid"));
            Assert.NotEqual(Vector2.zero, Get<Rigidbody2D>("squidEye(Clone)").velocity);
        }

        [Fact]
        public void WalkersAndBeastsTurnAtWallsAndEdges()
        {
            Level();
            // Minimums start at 99 and maximums at 0, so the first sample replaces all four
            // values.
            float walkerMin = 99, walkerMax = 0, beastMin = 99, beastMax = 0;
            // The predicate only records extremes and never returns true, so it samples for the
            // whole span of 20 and Until's result is ignored.
            Until(() =>
            {
                walkerMin = Math.Min(walkerMin, X("walker")); walkerMax = Math.Max(walkerMax, X("walker"));
                beastMin = Math.Min(beastMin, X("beast")); beastMax = Math.Max(beastMax, X("beast"));
                return false;
            }, 20);
            // Each range is both a lower and an upper limit, so a walker or beast fails if it
            // passes a limit without turning or if it never travels far enough to reach the range.
            Assert.InRange(walkerMin, 44.15f + 0.4f, 45.5f);
            Assert.InRange(walkerMax, 52.5f, 54 - 0.15f - 0.4f);
            Assert.InRange(beastMin, 77.15f + 0.4f, 78.5f);
            Assert.InRange(beastMax, 81, 82);
            var walker = Get<EnemyScript>("walker");
            float y = X("walker", 1);
            // The walker is lifted one unit and sent down. Within 2 its moveDirection must flip to
            // up, and X("walker", 1) must end more than 0.2 above the value read before the lift.
            walker.transform.position += Vector3.up;
            walker.SetMoveDirection(Direction.down);
            Assert.True(Until(() => walker.moveDirection == Direction.up, 2));
            Assert.True(X("walker", 1) > y + 0.2f);
        }

        [Fact]
        public void WalkerShootsAtAPlayerInView()
        {
            Level();
            OnLedge();
            Assert.Equal(3, LevelState.lives);
            // Lives start at 3, and the walker's shots must take exactly one of them within 20.
            Assert.True(Until(() => LevelState.lives == 2, 20));
        }

        [Fact]
        public void HitBeastTurnsAndChases()
        {
            Level();
            OnLedge(16.9f);
            var beast = Get<HitRunEnemyScript>("beast");
            // One hit leaves the beast at health 1, chasing left at moveSpeed 3. After a further
            // 2.5 of waiting isChasing must be false, so the chase has to end by itself.
            Play("press X");
            Assert.True(Until(() => beast.health == 1, 2));
            Assert.True(beast.isChasing);
            Assert.Equal(3, beast.moveSpeed);
            Assert.Equal(Direction.left, beast.moveDirection);
            Play("wait 2.5");
            Assert.False(beast.isChasing);
        }

        [Fact]
        public void FlyFollowsItsWayPoints()
        {
            Level();
            float min = 99, max = 0;
            Until(() => { min = Math.Min(min, X("fly")); max = Math.Max(max, X("fly")); return false; }, 10);
            Assert.InRange(min, 57, 58);
            Assert.InRange(max, 59, 60);
            Assert.Equal(3.2f, X("fly", 1), 2);
        }

        [Fact]
        public void DeadWormStaysPoisonous()
        {
            Level();
            OnLedge(12.2f);
            var worm = Get<AlienWormScript>("worm");
            Play("press X", "wait 0.5", "press X");
            Assert.True(Until(() => worm.health <= 0, 2));
            Assert.Equal(1, LevelState.enemyKilled);
            // After the kill the worm's BoxCollider2D stays on while its PolygonCollider2D is off.
            // Walking right into the dead worm must then still cost a life and start the
            // poisonCloud particles.
            Assert.True(Get<BoxCollider2D>("worm").enabled);
            Assert.False(Get<PolygonCollider2D>("worm").enabled);
            Play("press RightArrow");
            Assert.True(Until(() => LevelState.lives == 2, 4));
            Assert.True(Get<ParticleSystem>("poisonCloud").isPlaying);
        }

        [Fact]
        public void EarthWormBitesAPlayerInFrontOfIt()
        {
            Level();
            var bites = Get<Animator>("earthWorm").triggers;
            // The same bites object is checked twice: it has no biteAnim after 5 of waiting, and
            // it has biteAnim once OnLedge(15.75f) has put the player in front of the worm.
            Play("wait 5");
            Assert.DoesNotContain("biteAnim", bites);
            OnLedge(15.75f);
            Assert.Contains("biteAnim", bites);
        }

        [Fact]
        public void SporeTakesAHeartAndThePlayerFlashes()
        {
            Level();
            OnLedgeBeforeThePlant();
            Assert.True(Until(() => LevelState.lives == 2, 5));
            // Lives fall from 3 to 2, so the third heart shows heartEmpty, the player's material
            // is hit, and the plant's shot sound has been printed.
            Assert.Equal("heartEmpty", Get<Image>("heart3").sprite.name);
            Assert.Equal("hit", Get<SpriteRenderer>("player").material.name);
            Assert.True(Printed("sound plantShoot"));
        }

        [Fact]
        public void ToxicPlantPoisonsForThreeSeconds()
        {
            Level();
            OnLedge(4);
            // No wait is needed, because OnLedge(4) by itself already leaves 2 lives. The cloud
            // has to be playing straight away and must have stopped after 3 more.
            Assert.Equal(2, LevelState.lives);
            Assert.True(Get<ParticleSystem>("poisonCloud").isPlaying);
            Assert.Contains("poisoned", Get<Animator>("plant").triggers);
            Play("wait 3");
            Assert.False(Get<ParticleSystem>("poisonCloud").isPlaying);
        }

        [Fact]
        public void FallingBelowTheLevelPutsThePlayerBackAtTheStartDoor()
        {
            Level();
            Play("press LeftArrow", "wait 1.5", "release LeftArrow");
            // Until waits up to 3 for X("player") to be exactly 0, and after another 0.5 the other
            // coordinate must be 0.5 to two decimals. Lives stay at 3, so this fall must not cost
            // a life.
            Assert.True(Until(() => X("player") == 0, 3));
            Play("wait 0.5");
            Assert.Equal(0.5f, X("player", 1), 2);
            Assert.Equal(3, LevelState.lives);
        }

        [Fact]
        public void TouchingTheLeverSwitchesItAndThePlantStopsShooting()
        {
            Level();
            ToLever();
            Assert.Equal(true, Get<Animator>("lever").parameters["active"]);
            Assert.False(Get<LaserScript>("plant").active);
            // After the lever the player must not move for 0.5. Then a long scripted route through
            // the plant's reach must print no plantShoot at all.
            float x = X("player");
            Play("wait 0.5");
            Assert.Equal(x, X("player"));
            Play("press UpArrow", "wait 4.8", "release RightArrow", "wait 0.3", "press UpArrow", "wait 0.35", "press UpArrow", "wait 5");
            Assert.False(Printed("sound plantShoot"));
        }

        [Fact]
        public void AirVentBlowsAndRestsItsGasGrowingAndShrinking()
        {
            // Only this test loads the scene directly with Start instead of Level().
            Start(CrystalHunt.Example.Scenes.FirstLevelScene);
            BoxCollider2D top = Get<BoxCollider2D>("ventGasTop"), bottom = Get<BoxCollider2D>("ventGasBottom");
            // The timeline from the start runs as follows. At 1 the vent plays and both gas
            // colliders are off. At 3.8 the top gas is on with a scale between 0.1 and 2.9, so it
            // is still growing, and the vent has stopped. At 4.8 the top gas is off. At 6.6 the
            // bottom gas is on and growing, and at 8.1 its scale has reached 3.
            Play("wait 1");
            Assert.True(Get<ParticleSystem>("airvent").isPlaying);
            Assert.False(top.enabled || bottom.enabled);
            Play("wait 2.8");
            Assert.True(top.enabled);
            Assert.InRange(top.transform.localScale.y, 0.1f, 2.9f);
            Assert.False(Get<ParticleSystem>("airvent").isPlaying);
            Play("wait 1");
            Assert.False(top.enabled);
            Play("wait 1.8");
            Assert.True(bottom.enabled);
            Assert.InRange(bottom.transform.localScale.y, 0.1f, 2.9f);
            Play("wait 1.5");
            Assert.Equal(3, bottom.transform.localScale.y, 2);
        }
    }
}
