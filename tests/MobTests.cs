/*
 * Drives the mobs of a new game by moving the player near them or away and by hitting them
 * directly with ReceiveDamage, then reads their behaviour, positions and respawns. Each test skips
 * the tutorial itself, and Distance measures from a component to the player for the flee,
 * crocodile and bird checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Survival.ItemType;
using static Survival.Tests.GameSystemTests;
using Object = UnityEngine.Object;

namespace Survival.Tests
{
    /// <summary>
    /// Mobs waking and sleeping, fleeing, dying and respawning, and the ones spawned around the player.
    /// </summary>
    public class MobTests : GameTest
    {
        static float Distance(Component c)
        {
            return Vector3.Distance(c.transform.position, Player.transform.position);
        }

        [Fact]
        public void HostileMobSleepsAgainWhenThePlayerLeaves()
        {
            Wolf wolf = Find<Wolf>();
            // Standing at x -30, z 24 facing 180 puts the player close enough to wake the wolf
            // into Attack within a second.
            Stand(-30, 24, 180, 0);
            Do("press SkipTutorial", "wait 1");
            Assert.Equal(Mobs.MobBeh.Attack, wolf.mobBeh);
            Stand(0, 0, 0, 0);
            Do("wait 1");
            Assert.Equal(Mobs.MobBeh.Stay, wolf.mobBeh);
            // Once the wolf is back in Stay, it must not move at all over the next 3 seconds.
            Vector3 at = wolf.transform.position;
            Do("wait 3");
            Assert.Equal(at, wolf.transform.position);
        }

        [Fact]
        public void HostileMobKeepsChasingWhileThePlayerCastsTheRod()
        {
            Wolf wolf = Find<Wolf>();
            Stand(-30, 24, 180, 0);
            // Cell 5 holds the rod, and casting it is the attack below, which must not drop the
            // wolf out of Attack.
            Do("press SkipTutorial", "press B_Inventory", "press B_cell 5", "press B_use", "wait 1");
            Assert.Equal(Mobs.MobBeh.Attack, wolf.mobBeh);
            Do("attack 0.1", "wait 1");
            Assert.Equal(Mobs.MobBeh.Attack, wolf.mobBeh);
        }

        [Fact]
        public void WokenNeutralMobWandersOnItsOwn()
        {
            NeutralMob roo = Find<NeutralMob>();
            Vector3 at = roo.transform.position;
            Stand(-15, 36, 0, 0);
            Do("press SkipTutorial", "wait 2");
            Assert.Equal(Mobs.MobBeh.Move, roo.mobBeh);
            Assert.True(Vector3.Distance(at, roo.transform.position) > 1);
        }

        [Fact]
        public void NeutralMobFleesOnlyWhenHitAwake()
        {
            NeutralMob roo = Find<NeutralMob>();
            Do("press SkipTutorial");
            // A hit while the player is far away leaves the mob in Stay; only after it is woken
            // does a hit make it run more than 5 units away within 2 seconds.
            roo.ReceiveDamage(1);
            Assert.Equal(Mobs.MobBeh.Stay, roo.mobBeh);
            Stand(-15, 36, 0, 0);
            Do("wait 0.5");
            Assert.Equal(Mobs.MobBeh.Move, roo.mobBeh);
            float before = Distance(roo);
            roo.ReceiveDamage(1);
            Do("wait 2");
            Assert.True(Distance(roo) > before + 5, "fled to " + Distance(roo) + " from " + before);
        }

        [Fact]
        public void KilledMobGivesMeatAndAnotherSpawnsInTheRespawnArea()
        {
            Snake snake = Find<Snake>();
            Do("press SkipTutorial");
            snake.ReceiveDamage(3);
            // Three damage kills the snake, and its meat goes straight into the inventory.
            Assert.False(snake.IsAlive());
            Assert.Equal(1, Count(FOOD_MEAT));
            Assert.Equal(4, Count(FOOD_MEAT_COOKED));
            // Just over 5 seconds later a different snake exists inside x -40..-10, z -40..40,
            // using one of the manager's snake materials.
            Do("wait 5.1");
            Snake next = Find<Snake>();
            Assert.NotSame(snake, next);
            Vector3 p = next.transform.position;
            Assert.InRange(p.x, -40, -10);
            Assert.InRange(p.z, -40, 40);
            Assert.Contains(next.meshRender.material, MobManager.Instance.snake_materials);
        }

        [Fact]
        public void CrocodileAppearsNearASwimmerAndIsNotRespawned()
        {
            Stand(40, 0, 90, 0);
            Do("press SkipTutorial");
            // Swimming at x 40 brings a second crocodile within 21 seconds, and Single picks it
            // out by its spawned flag.
            Assert.True(RunUntil(() => Object.FindObjectsOfType<Crocodile>().Length == 2, 21));
            Assert.Equal(PlayerState.Swiming, Player.playerState);
            Crocodile croc = Object.FindObjectsOfType<Crocodile>().Single(c => c.spawned);
            Do("wait 0.1");
            Assert.InRange(Distance(croc), 6, 8);
            Assert.Equal(-0.5f, croc.mesh.localPosition.y);
            croc.ReceiveDamage(3);
            // After the kill and 6 seconds only the scene's own crocodile is left, so the spawned
            // one does not come back.
            Do("wait 6");
            Assert.Single(Object.FindObjectsOfType<Crocodile>());
        }

        [Fact]
        public void BirdFliesInAndCircles()
        {
            Do("press SkipTutorial");
            // The bird may take up to 100 seconds to appear and 15 more to come within 30 units;
            // the loop then keeps its largest distance over 30 seconds, which must stay under 60.
            Assert.True(RunUntil(() => Object.FindObjectsOfType<Bird>().Length > 0, 100));
            Bird bird = Object.FindObjectsOfType<Bird>()[0];
            Assert.True(RunUntil(() => Distance(bird) < 30, 15));
            float far = 0;
            for (int i = 0; i < 30; i++)
            {
                Do("wait 1");
                far = System.Math.Max(far, Distance(bird));
            }
            Assert.True(far < 60, "flew off to " + far);
        }
    }
}
