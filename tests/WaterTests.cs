/*
 * Runs water scenes: swimming, fishing from land and from the water's edge, and the boat with a
 * crocodile. CanMove reads whether the player's CharacterController is enabled, and the fishing
 * tests use it to see when control comes back. Board faces the boat from 31.5 and presses the
 * action button to mount. The crocodile tests look up the only crocodile, move it to a fixed point
 * near the player and read its behaviour after timed waits.
 */
using System.Linq;
using Survival.Example;
using UnityEngine;
using Xunit;
using static Survival.ItemType;

namespace Survival.Tests
{
    /// <summary>
    /// Swimming, fishing and the boat.
    /// </summary>
    public class WaterTests : PlayTest
    {
        static bool CanMove { get { return Player.GetComponent<CharacterController>().enabled; } }

        static void Board()
        {
            Face(31.5f, 0, GameScene.BoatPos);
            Do("wait 0.2", "press ItemDoAction");
        }

        [Fact]
        public void ASwimEndsBuildModeAndTheHammerComesBackAsTheHand()
        {
            Use(11);
            Do("turn 90 0", "move 0 1 7");
            // Moving 7 units out into the water ends build mode and hides its exit button.
            Assert.Equal(GAMEMOD.GAME, Gui.gameMod);
            Assert.False(Gui.b_build_exit.gameObject.activeSelf);
            Do("turn 270 0", "move 0 1 4");
            Assert.Equal(PlayerState.Walking, Player.playerState);
            // Back ashore the player is walking again and holds the hand, not the tool taken up at
            // 11.
            Assert.Equal(TOOL_HAND, Held);
        }

        [Fact]
        public void WhileSwimmingNeitherAToolNorABuildCanBeTakenUp()
        {
            Stand(35, 0, 0, 0);
            Do("wait 0.6");
            Use(0);
            // In the water, taking up the axe leaves the hand held and opens no inventory, and 11
            // leaves the game mode unchanged.
            Assert.Equal(TOOL_HAND, Held);
            Assert.False(Gui.inv_canvas.enabled);
            Use(11);
            Assert.Equal(GAMEMOD.GAME, Gui.gameMod);
            Assert.Equal(TOOL_HAND, Held);
        }

        [Fact]
        public void CastingOnLandGivesControlBackWithNoBarAndNoWear()
        {
            Use(5);
            Do("attack 0.1");
            // A disabled controller means the cast has locked movement; 2.1 seconds is enough for
            // a cast on land to release it.
            Assert.False(CanMove);
            Do("wait 2.1");
            Assert.True(CanMove);
            Assert.False(Gui.fishing_bg.gameObject.activeSelf);
            Assert.Equal(1f, Inventory.Instance.GetItemHp(TOOL_ROD));
        }

        [Fact]
        public void PuttingTheRodAwayDuringTheBarGivesControlBackAndCatchesNothing()
        {
            Use(5);
            Stand(27, 0, 90, 0);
            // Seeding Unity's random generator with 2 gives the same catch timing on every run, so
            // the 3-second mark falls while the bar is up.
            UnityEngine.Random.InitState(2);
            Do("attack 0.1", "wait 3");
            Use(0);
            // Switching to the axe in the middle of the bar releases the controller at once,
            // before the 4-second wait.
            Assert.True(CanMove);
            Do("wait 4");
            Assert.False(Gui.fishing_bg.gameObject.activeSelf);
            Assert.Equal(0, Count(FOOD_FISH));
            Assert.Equal(1f, Inventory.Instance.GetItemHp(TOOL_ROD));
        }

        [Fact]
        public void ACrocodileLeavesARiderAloneAndChasesOnceTheyStepOff()
        {
            Board();
            Mobs croc = Object.FindObjectsOfType<Mobs>().Single(m => m.mobType == MobType.Сrocodile);
            // With the crocodile moved to x 38 while the player rides, 3 seconds pass with no
            // attack and no damage.
            croc.transform.position = new Vector3(38, 15, 0);
            Do("wait 3");
            Assert.NotEqual(Mobs.MobBeh.Attack, croc.mobBeh);
            Assert.Equal(1f, Player.Hp);
            Do("press ItemDoAction", "wait 1");
            // Stepping off with the same action button puts the crocodile into Attack within a
            // second.
            Assert.Equal(Mobs.MobBeh.Attack, croc.mobBeh);
        }

        [Fact]
        public void ACrocodileChasingASwimmerGivesUpWhenTheyBoard()
        {
            Stand(31.5f, 0, 90, 0);
            Mobs croc = Object.FindObjectsOfType<Mobs>().Single(m => m.mobType == MobType.Сrocodile);
            croc.transform.position = new Vector3(38, 15, 0);
            Do("wait 1");
            Assert.Equal(Mobs.MobBeh.Attack, croc.mobBeh);
            Board();
            Do("wait 0.5");
            // After boarding, the chase drops back to Move within half a second.
            Assert.Equal(Mobs.MobBeh.Move, croc.mobBeh);
        }

        [Fact]
        public void OnTheBoatTheActionButtonStaysWhenLookingAwaySoThePlayerCanStepOff()
        {
            Board();
            Do("wait 0.2");
            // While riding, the action button shows the Exit sprite.
            Assert.Equal(NotificationManager.Instance.interactingItemSprites[(int)InteractingType.Exit], NotificationManager.Instance.b_item_action.image.sprite);
            Do("turn 0 0", "wait 1.5");
            Assert.False(NotificationManager.Instance.im_desc.gameObject.activeSelf);
            // Looking away hides the description but keeps the action button, so the same press
            // still dismounts and clears current_mount.
            Assert.True(NotificationManager.Instance.b_item_action_bg.activeSelf);
            Do("press ItemDoAction");
            Assert.Null(Player.current_mount);
        }

        [Fact]
        public void TheBoatDoesNotBackUpAndStopsShortOfABuild()
        {
            Board();
            Do("move 0 -1 0.5");
            // Pushing backwards leaves z at exactly 0.
            Assert.Equal(0, Player.transform.position.z);
            Place(BUILD_CUBE_WOOD, new Vector3(34, 15.5f, 5));
            Do("move 0 1 1");
            float z = Player.transform.position.z;
            // Moving forward for 1 second with a block at z 5 stops between 1 and 2.5, and moving
            // back afterwards leaves z unchanged.
            Assert.InRange(z, 1, 2.5f);
            Do("move 0 -1 1");
            Assert.Equal(z, Player.transform.position.z);
        }
    }
}
