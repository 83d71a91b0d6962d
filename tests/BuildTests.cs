/*
 * Drives build mode through the shared test helpers: each test sets the player's pose and
 * selection, runs typed commands, then reads where builds landed, what the inventory counts, and
 * which mode and buttons the GUI shows. Placement is checked by cell positions, leaving build mode
 * by the game mode, the tool in hand and the exit button, and breaking a build by the inventory
 * count and whether the build object is gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Survival.ItemType;

namespace Survival.Tests
{
    /// <summary>
    /// Build mode: where blocks go, running out, leaving it, and breaking builds back.
    /// </summary>
    public class BuildTests : PlayTest
    {
        [Fact]
        public void BlocksGoInTheCellInFrontOfTheAimedFaceOfTheGroundOrABlock()
        {
            Stand(10.5f, 0, 0, 60);
            Use(11);
            Do("attack 0.1", "wait 1", "attack 0.1", "wait 1");
            Stand(10.5f, -1, 0, 0);
            Do("attack 0.1", "wait 1");
            // Assert.Equal compares the arrays in order, so the check also relies on
            // FindObjectsOfType listing the blocks in the order they were placed.
            Vector3[] placed = Object.FindObjectsOfType<Item>().Where(i => i.itemType == BUILD_CUBE_WOOD).Select(i => i.transform.position).ToArray();
            // The expected cells read as: the ground cell, then the cell above it from aiming at
            // the first block's top, then, after stepping back to z -1 and looking level, the cell
            // on the near side of that second block.
            Assert.Equal(new[] { new Vector3(10.5f, 15.5f, 0.5f), new Vector3(10.5f, 16.5f, 0.5f), new Vector3(10.5f, 16.5f, -0.5f) }, placed);
            Assert.Equal("2", Gui.t_block_count.text);
        }

        [Fact]
        public void PlacingTheLastItemLeavesBuildModeWithTheToolHeldBefore()
        {
            // A tool is picked before build mode starts so there is one to hand back; the last
            // assertions expect it, TOOL_AXE_STONE, to be held again.
            Use(0);
            Stand(10, 0, 0, 60);
            Use(14);
            Do("attack 0.1", "wait 1");
            Assert.Equal(0, Count(BUILD_WORKBENCH));
            Assert.Equal(GAMEMOD.GAME, Gui.gameMod);
            Assert.Equal(TOOL_AXE_STONE, Held);
            Assert.False(Gui.b_build_exit.gameObject.activeSelf);
        }

        [Fact]
        public void OpeningTheInventoryLeavesBuildMode()
        {
            Use(0);
            Use(11);
            Do("press B_Inventory");
            Assert.Equal(GAMEMOD.GAME, Gui.gameMod);
            Assert.Equal(TOOL_AXE_STONE, Held);
            Assert.False(Gui.b_build_exit.gameObject.activeSelf);
        }

        [Fact]
        public void InBuildModeLootShowsNoActionButton()
        {
            Use(11);
            Face(3, 1.5f, Example.GameScene.BananaPos);
            Do("wait 0.2");
            Assert.Equal("Banana", NotificationManager.Instance.t_desc.text);
            Assert.False(NotificationManager.Instance.b_item_action_bg.activeSelf);
            Do("press SetGameMode", "wait 0.2");
            Assert.True(NotificationManager.Instance.b_item_action_bg.activeSelf);
        }

        [Theory]
        [InlineData(BUILD_CUBE_WOOD)]
        [InlineData(BUILD_WALL_WOOD)]
        [InlineData(BUILD_CHEST)]
        [InlineData(BUILD_GARDEN)]
        public void EachKindOfBuildBreaksBackIntoItsItem(ItemType type)
        {
            int before = Count(type);
            Use(0);
            GameObject build = Place(type, new Vector3(10, 15.5f, 1.5f));
            Face(10, 0, build.transform.position);
            Do("attack 1.5", "wait 0.1");
            Assert.Equal(before + 1, Count(type));
            Assert.True(build == null);
        }

        [Theory]
        [InlineData(BUILD_CUBE_WOOD)]
        [InlineData(BUILD_CHEST)]
        [InlineData(BUILD_GARDEN)]
        public void WithNoRoomInTheInventoryABrokenBuildStays(ItemType type)
        {
            Use(0);
            // Removing every owned item of the type means a returned piece would need a fresh
            // slot, which Fill then takes away.
            Inventory.Instance.RemoveItem(type, Count(type));
            InventoryTests.Fill();
            GameObject build = Place(type, new Vector3(10, 15.5f, 1.5f));
            Face(10, 0, build.transform.position);
            Do("attack 1.5", "wait 0.1");
            Assert.Equal(0, Count(type));
            Assert.True(build != null);
        }
    }
}
