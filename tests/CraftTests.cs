/*
 * Tests the craft screen by opening it, picking a tab and a recipe cell by index, and reading its
 * messages and the craft button. Station recipes are checked against a station placed 2.5 units
 * from the player and then left behind, a full inventory against the space message, and the
 * ad-paid recipe on tab 2, cell 2, against its remaining-craft count and countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Survival.ItemType;

namespace Survival.Tests
{
    /// <summary>
    /// The craft screen: stations, a full inventory, and the rewarded-ad crafts running out.
    /// </summary>
    public class CraftTests : PlayTest
    {
        [Fact]
        public void TheFirstRecipeShownPaidThroughAnAdReadsItsAdCrafts()
        {
            Do("press B_Craft_Canv", "press B_Refresh_Craft 2", "press Craft_Cell 2");
            Assert.Equal("Craft(2)", Gui.t_craft_item.text);
        }

        [Theory]
        [InlineData(BUILD_WORKBENCH, 0, 3)]
        [InlineData(BUILD_STOVE, 2, 2)]
        [InlineData(BUILD_BONFIRE, 3, 0)]
        public void AStationRecipeShowsItsMessageUntilThePlayerStandsByTheStation(ItemType station, int tab, int cell)
        {
            // Picks the message label that belongs to the station under test; BUILD_BONFIRE falls
            // through to the fire message.
            Text message = station == BUILD_WORKBENCH ? Gui.t_crf_bench : station == BUILD_STOVE ? Gui.t_crf_stove : Gui.t_crf_fire;
            Stand(10, 0, 0, 0);
            Do("press B_Craft_Canv", "press B_Refresh_Craft " + tab, "press Craft_Cell " + cell);
            Assert.True(message.enabled);
            Do("press B_Craft_Canv");
            Place(station, new Vector3(10, 15.5f, 2.5f));
            // Each check closes the screen and opens it again after a short wait, so the message
            // is read from a freshly opened screen.
            Do("wait 0.1", "press B_Craft_Canv", "press B_Refresh_Craft " + tab, "press Craft_Cell " + cell);
            Assert.False(message.enabled);
            Do("press B_Craft_Canv");
            // Moving to x 20 leaves the station about 10 units away, and the message is expected
            // to come back.
            Stand(20, 0, 0, 0);
            Do("wait 0.1", "press B_Craft_Canv", "press B_Refresh_Craft " + tab, "press Craft_Cell " + cell);
            Assert.True(message.enabled);
        }

        [Fact]
        public void WithAFullInventoryTheCraftButtonRefusesAndSaysSo()
        {
            InventoryTests.Fill();
            Do("press B_Craft_Canv", "press Craft_Cell 3");
            Assert.True(Gui.t_crf_space_inv.enabled);
            Assert.False(Gui.t_crf_bench.enabled);
            Assert.False(Press("CraftItem"));
            Do("wait 1.5");
            // The counts of 1 bow and 5 wood are what the test expects once the refused craft has
            // had time to run.
            Assert.Equal((1, 5), (Count(TOOL_BOW), Count(RES_WOOD)));
        }

        [Fact]
        public void WhenTheAdCraftsRunOutTheButtonCountsDownAndCraftsNothing()
        {
            Do("press B_Craft_Canv", "press B_Refresh_Craft 2", "press Craft_Cell 2");
            Do("press CraftItem", "wait 1.5", "press CraftItem", "wait 1.5");
            // Two crafts paid through the ad crafts leave 2 metal bars, and the button then counts
            // down instead of showing a number.
            Assert.Equal(2, Count(RES_METAL_BAR));
            Assert.Equal("Craft(60sec)", Gui.t_craft_item.text);
            Do("press CraftItem", "wait 1.5");
            Assert.Equal(2, Count(RES_METAL_BAR));
            Assert.Equal("Craft(58sec)", Gui.t_craft_item.text);
            // One ad craft comes back a minute after the last, the other a minute after that.
            Do("wait 60");
            Assert.Equal("Craft(1)", Gui.t_craft_item.text);
        }

        [Fact]
        public void ChangingTabDropsTheChosenRecipe()
        {
            Do("press B_Craft_Canv", "press Craft_Cell 0", "press B_Refresh_Craft 3");
            // Press returns false when the button is hidden or disabled, so dropping the recipe on
            // a tab change leaves nothing to craft.
            Assert.False(Press("CraftItem"));
        }

        [Fact]
        public void BreakingTheWorkbenchBesideThePlayerLocksItsRecipes()
        {
            Stand(10, 0, 0, 0);
            GameObject bench = Place(BUILD_WORKBENCH, new Vector3(10, 15.5f, 2.5f));
            Do("wait 0.1");
            bench.GetComponent<Item>().ReceiveDamage(100);
            Do("wait 0.1", "press B_Craft_Canv", "press Craft_Cell 3");
            Assert.True(Gui.t_crf_bench.enabled);
        }
    }
}
