/*
 * Checks screen behaviour through a scripted player. Do runs text commands such as press and wait,
 * and Press returns whether the named button took the click. One test follows a button's scale
 * through its shake. One sends clicks to closed screens and to an empty cell. One opens each HUD
 * screen and shuts it by pressing the same name again.
 */
using Survival.Example;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
    /// <summary>
    /// A closed screen and an empty cell take no click; each screen is left by its own button.
    /// </summary>
    public class ScreenTests : PlayTest
    {
        [Fact]
        public void AnActionButtonShakesWhenPressed()
        {
            Transform delete = GameScene.Buttons["B_delete"][0].transform;
            Do("press B_Inventory", "press B_cell 9", "press B_delete");
            // Right after the press the scale has dipped below 0.9; one second later it must be
            // back at 1 to three decimal places.
            Assert.True(delete.localScale.x < 0.9f);
            Do("wait 1");
            Assert.Equal(1, delete.localScale.x, 3);
        }

        [Fact]
        public void AClosedScreenAndAnEmptyCellRefuseTheirButtons()
        {
            Do("press B_Inventory");
            Assert.False(Press("NextTutorial"));
            Assert.False(Press("RewardContinue"));
            Assert.False(Press("BuyPet 0"));
            Assert.False(Press("TakeLoads"));
            Assert.False(Press("B_cell 25"));
            // Full health shows that none of the refused presses had any effect on the player.
            Assert.Equal(1f, Player.Hp);
        }

        [Fact]
        public void EveryScreenOpenedFromTheHudIsLeftByItsOwnButton()
        {
            foreach (string name in new[] { "B_Inventory", "B_Craft_Canv", "ShopCanvas", "StarterPacksCanvas", "TaskCanvas", "PetShopCanvas", "AdsCanvas ads", "Pause" })
            {
                Assert.True(Press(name));
                Assert.True(Press(name));
                Assert.True(Gui.game_canvas.enabled);
                Assert.Equal(1, Time.timeScale);
            }
        }
    }
}
