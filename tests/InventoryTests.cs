/*
 * Tests inventory rules for a player with the tutorial skipped: Fill packs every free cell so a
 * test can see what a full inventory still accepts, and the other tests cover emptied stacks,
 * deleted and worn-out tools, and pop-ups from several pickups at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Survival.ItemType;

namespace Survival.Tests
{
    /// <summary>
    /// Inventory: stacking, a full inventory, deleting, wear, and the item pop-ups.
    /// </summary>
    public class InventoryTests : PlayTest
    {
        /// <summary>
        /// Fills the free cells with resources the player has none of (not fish).
        /// </summary>
        internal static void Fill()
        {
            // Steps through the ItemType values upward from RES_LEAF, one per pass, until no free
            // cell is left, so the number of cells added depends on the free space at the time.
            for (ItemType t = RES_LEAF; Inventory.Instance.GetFreeSpace() > 0; t++)
            {
                if (Count(t) == 0)
                {
                    // Writes the new one-item cell into the items list directly rather than going
                    // through AddItem.
                    Inventory.Instance.items.Add(new InventoryCell(t, 1));
                }
            }
        }

        [Fact]
        public void AFullInventoryStacksOwnedTypesButRefusesNewOnes()
        {
            Fill();
            // Wood already has a cell, so the 3 stack onto the starting 5 to make 8 even with no
            // free cell.
            Assert.True(Inventory.Instance.AddItem(RES_WOOD, 3));
            Assert.Equal(8, Count(RES_WOOD));
            Assert.False(Inventory.Instance.AddItem(FOOD_FISH, 1));
            Assert.Equal(0, Count(FOOD_FISH));
            Assert.Equal(28, Inventory.Instance.items.Count);
        }

        [Fact]
        public void WithNoRoomForANewTypeLootAndATreeStayInTheWorld()
        {
            // Taking all five wood leaves wood unowned, so wood from the tree would need a new
            // cell, and Fill then takes every free one.
            Inventory.Instance.RemoveItem(RES_WOOD, 5);
            Fill();
            Face(3, 1.5f, Example.GameScene.BananaPos);
            Do("wait 0.2", "press ItemDoAction", "wait 0.1");
            Assert.Contains(Object.FindObjectsOfType<Item>(), i => i.itemType == FOOD_BANANA);
            Use(0);
            Stand(0, 0, 0, 0);
            Do("attack 1.1", "wait 0.8");
            // Neither the banana nor any wood came in, and the tree was not felled: felledTrees
            // stays empty and trees[0] still exists.
            Assert.Equal((0, 0), (Count(FOOD_BANANA), Count(RES_WOOD)));
            Assert.Empty(ResourceManager.Instance.felledTrees);
            Assert.True(ResourceManager.Instance.trees[0] != null);
        }

        [Fact]
        public void DeletingTheLastOfAStackRemovesTheCellAndTheSelection()
        {
            Do("press B_Inventory", "press B_cell 9", "press B_delete");
            Assert.Equal(0, Count(FOOD_MEDKIT));
            Assert.Equal(16, Inventory.Instance.items.Count);
            Assert.False(Gui.inv_icons[16].gameObject.activeSelf);
            // The selection went with the deleted cell, so a second delete removes nothing and the
            // seeds keep their 2.
            Do("press B_delete");
            Assert.Equal(2, Count(RES_SEEDS_MELON));
        }

        [Fact]
        public void DeletingTheHeldToolPutsTheHandInHand()
        {
            Use(0);
            Do("press B_Inventory", "press B_cell 0", "press B_delete");
            Assert.Equal(0, Count(TOOL_AXE_STONE));
            Assert.Equal(TOOL_HAND, Held);
            Assert.False(Gui.tool_hp_bg.gameObject.activeSelf);
        }

        [Fact]
        public void AWornOutToolGivesWayToTheNextInItsStackAndTheLastToTheHand()
        {
            Use(6);
            // With the 0.04 per second wear seen in the held-torch test, a torch lasts 25 seconds,
            // so 27 seconds burns out the first and leaves the second near 0.92.
            Do("wait 27");
            Assert.Equal(1, Count(TOOL_TORCH));
            Assert.Equal(TOOL_TORCH, Held);
            Assert.InRange(Inventory.Instance.GetItemHp(TOOL_TORCH), 0.9f, 1);
            Do("wait 27");
            Assert.Equal(0, Count(TOOL_TORCH));
            Assert.Equal(TOOL_HAND, Held);
        }

        [Fact]
        public void OnlyThreeItemPopUpsShowAtOnceAndTheNextComesUpAsTheFirstGoes()
        {
            foreach (ItemType t in new[] { RES_WOOD, RES_ROCK, FOOD_FISH, FOOD_MELON })
            {
                Inventory.Instance.AddItem(t, 1);
            }
            Transform list = NotificationManager.Instance.rect_first_pos;
            Notification[] shown = Enumerable.Range(0, 4).Select(i => list.GetChild(i).GetComponent<Notification>()).ToArray();
            Assert.Equal(new[] { true, true, true, false }, shown.Select(n => n.gameObject.activeSelf));
            Assert.Equal("Melon  x1", shown[3].text.text);
            Do("wait 2.5");
            // Unity's == treats a destroyed object as null, so this shows that the first pop-up
            // was destroyed once its time ran out.
            Assert.True(shown[0] == null);
            Assert.True(shown[3].gameObject.activeSelf);
        }
    }
}
