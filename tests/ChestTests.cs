/*
 * Tests moving items between an open chest and the inventory. The constructor places a chest
 * beside the player's spot and calls DoAction on it before each test; the tests then press chest
 * and inventory cells and the move button, and compare chest and inventory counts as pairs.
 */
using UnityEngine;
using Xunit;
using static Survival.ItemType;

namespace Survival.Tests
{
    /// <summary>
    /// Moving items between the chest and the inventory when a side is full or runs out.
    /// </summary>
    public class ChestTests : PlayTest
    {
        readonly Chest chest;

        public ChestTests()
        {
            chest = Place(BUILD_CHEST, new Vector3(10, 15.5f, 1.5f)).GetComponent<Chest>();
            chest.DoAction();
        }

        [Fact]
        public void AChestWithNineTypesRefusesANewTypeButStacksAnOwnedOne()
        {
            // Adds one of each ItemType in enum order from RES_LEAF until the chest holds nine
            // entries.
            for (ItemType t = RES_LEAF; chest.items.Count < 9; t++)
            {
                chest.AddItem(t, 1);
            }
            Do("press ChestInvCell 15", "press ChestMove");
            Assert.Equal((0, 5), (chest.ItemCount(RES_WOOD), Count(RES_WOOD)));
            Inventory.Instance.AddItem(RES_LEAF, 1);
            chest.DoAction();
            Do("press ChestInvCell 17", "press ChestMove");
            // The chest's one leaf from the loop plus the moved one make 2, so a type the chest
            // already holds is stacked even with nine types in it.
            Assert.Equal((2, 0), (chest.ItemCount(RES_LEAF), Count(RES_LEAF)));
        }

        [Fact]
        public void AFullInventoryTakesNothingNewFromTheChest()
        {
            chest.AddItem(FOOD_FISH, 2);
            InventoryTests.Fill();
            Do("press ChestCell 0", "press ChestMove");
            Assert.Equal((2, 0), (chest.ItemCount(FOOD_FISH), Count(FOOD_FISH)));
        }

        [Fact]
        public void ABrokenChestGivesBackWhatItHoldsAndStaysWhileThatFindsNoRoom()
        {
            chest.AddItem(FOOD_FISH, 2);
            Do("press ChestCanvasOff");
            Use(0);
            InventoryTests.Fill();
            Face(10, 0, chest.transform.position);
            Do("attack 1.5", "wait 0.1");
            Assert.True(chest != null);
            Assert.Equal((2, 0), (chest.ItemCount(FOOD_FISH), Count(FOOD_FISH)));
            // Dropping the entry at index 27 frees a slot in the filled inventory, so the next
            // blow can break the chest and hand back its fish and the chest itself.
            Inventory.Instance.items.RemoveAt(27);
            Do("attack 0.5", "wait 0.1");
            Assert.True(chest == null);
            Assert.Equal((2, 2), (Count(FOOD_FISH), Count(BUILD_CHEST)));
        }

        [Fact]
        public void MovingTheLastOneOfATypeEndsTheSelection()
        {
            Do("press ChestInvCell 9", "press ChestMove");
            Assert.Equal((1, 0), (chest.ItemCount(FOOD_MEDKIT), Count(FOOD_MEDKIT)));
            Assert.False(Gui.chest_inv_accent[9].gameObject.activeSelf);
            Assert.False(Gui.chest_inv_icons[16].gameObject.activeSelf);
            // The move is pressed again with no cell chosen; melon seeds staying at 2 and the
            // chest keeping its single entry show that nothing else moved.
            Do("press ChestMove");
            Assert.Equal(2, Count(RES_SEEDS_MELON));
            Assert.Single(chest.items);
        }
    }
}
