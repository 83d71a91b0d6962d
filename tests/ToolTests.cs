/*
 * Exercises held tools in play. Use takes up a tool by number: in these tests 0 is the stone axe,
 * 1 the pick, 4 the bow, 5 the rod and 6 the torch. Face and Stand set the player's spot and aim,
 * Place puts a build at a point, and Do runs timed attack, turn and wait commands. Checks read
 * wear through GetItemHp as a fraction of 1, along with item counts, the held item and the target
 * panel on NotificationManager.
 */
using Survival.Example;
using UnityEngine;
using Xunit;
using static Survival.ItemType;

namespace Survival.Tests
{
    /// <summary>
    /// Tools in hand: the pick on ore, wear, the target panel, the bow out of arrows, the torch.
    /// </summary>
    public class ToolTests : PlayTest
    {
        [Fact]
        public void HeldAttackWithTheRodCastsOnceUntilTheCatch()
        {
            Use(5);
            Stand(27, 0, 90, 0);
            Do("attack 3.5", "wait 6");
            // Holding attack for 3.5 seconds leaves the rod at 0.96, a single 0.04 step of wear,
            // so the held button casts only once.
            Assert.Equal(0.96f, Inventory.Instance.GetItemHp(TOOL_ROD), 3);
        }

        [Fact]
        public void APlacedGardenBedShowsFullHpOnTheTargetPanel()
        {
            Face(10, 0, Place(BUILD_GARDEN, new Vector3(10, 15.5f, 1.5f)).transform.position);
            Do("wait 0.2");
            // A fillAmount of 1 is expected for a build that has taken no damage.
            Assert.Equal(1f, NotificationManager.Instance.TargetHpBar.fillAmount);
        }

        [Fact]
        public void ThePickBreaksARockIntoItsStonesAndEachCountsForTheTask()
        {
            Use(1);
            Face(-4, 0.5f, GameScene.RockPos);
            Do("attack 1.2");
            Assert.Equal(7, Count(RES_ROCK));
            // The task counter is read through TaskValue and is checked apart from the stone count
            // in the inventory.
            Assert.Equal(2, TaskValue(TaskType.Mine_stone));
        }

        [Fact]
        public void AToolWearsOnlyWhenItHitsSomething()
        {
            Use(0);
            Do("turn 0 -60", "attack 2", "wait 1");
            // Swinging for 2 seconds after turning to pitch -60 hits nothing, so the axe keeps its
            // full value of 1.
            Assert.Equal(1f, Inventory.Instance.GetItemHp(TOOL_AXE_STONE));
            Face(3, 1.5f, GameScene.BananaPos);
            Do("attack 0.1", "wait 1");
            // A single 0.1-second hit at BananaPos costs 0.04 of wear but drops no banana.
            Assert.Equal(0.96f, Inventory.Instance.GetItemHp(TOOL_AXE_STONE), 3);
            Assert.Equal(0, Count(FOOD_BANANA));
        }

        [Fact]
        public void TheTargetPanelShowsWithinTwoUnitsAndHidesASecondAfterLookingAway()
        {
            Face(3, 0.5f, GameScene.BananaPos);
            Do("wait 1.2");
            // The two Face calls differ only in their second argument, and the panel shows only
            // for the second one.
            Assert.False(NotificationManager.Instance.im_desc.gameObject.activeSelf);
            Face(3, 1.5f, GameScene.BananaPos);
            Do("wait 0.2");
            Assert.True(NotificationManager.Instance.im_desc.gameObject.activeSelf);
            Do("turn 180 0", "wait 1.2");
            Assert.False(NotificationManager.Instance.im_desc.gameObject.activeSelf);
            // After turning away, both the description and the action button are hidden within 1.2
            // seconds.
            Assert.False(NotificationManager.Instance.b_item_action_bg.activeSelf);
        }

        [Fact]
        public void WithNoArrowsTheBowGivesWayToTheHand()
        {
            Inventory.Instance.RemoveItem(RES_ARROW, 10);
            Use(4);
            // Once the 10 arrows are removed, the bow comes up with no arrow showing. An attack
            // then swaps it for the hand, with no aim and no arrow fired.
            Assert.False(WeaponManager.Instance.arrow.activeSelf);
            Do("attack 0.1", "wait 1");
            Assert.Equal(TOOL_HAND, Held);
            Assert.False(Gui.aim.gameObject.activeSelf);
            Assert.Empty(Object.FindObjectsOfType<Arrow>());
        }

        [Fact]
        public void TheLastTorchGoesOnABlockSideAndTheHandComesBack()
        {
            Inventory.Instance.RemoveItem(TOOL_TORCH, 1);
            Place(BUILD_CUBE_WOOD, new Vector3(10, 16.5f, 2.5f));
            Use(6);
            Stand(10, 0, 0, -60);
            Do("wait 0.1");
            // While looking down at pitch -60 there is no place button; the press below comes
            // after turning level toward the block's side.
            Assert.False(Gui.b_toPlace.gameObject.activeSelf);
            Do("turn 0 0", "wait 0.1", "press ToPlace");
            Assert.Equal(0, Count(TOOL_TORCH));
            Assert.Equal(TOOL_HAND, Held);
            Light torch = System.Array.Find(Object.FindObjectsOfType<Light>(), l => l.name.StartsWith("PlacedTorch"));
            // The torch sits on the block's face, 0.6 in front of the cube's centre z of 2.5 (so
            // at 1.9) and 0.1 above its y of 16.5.
            Assert.Equal(new Vector3(10, 16.6f, 1.9f), torch.transform.position);
        }
    }
}
