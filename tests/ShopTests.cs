/*
 * Buys from the shop, then checks that the second item's button shows a countdown in place of its
 * label and takes no buy until the wait is over.
 */
using Xunit;
using static Survival.ItemType;

namespace Survival.Tests
{
    /// <summary>
    /// The shop's wait between buys.
    /// </summary>
    public class ShopTests : GameTest
    {
        [Fact]
        public void ShopWaitRefusesASecondBuyUntilItEnds()
        {
            Do("press SkipTutorial", "press SetLanguage 1", "press ShopCanvas", "press BuyInShop 0", "press ShopCanvas", "press BuyInShop 1");
            Assert.Equal(3, Count(FOOD_MEAT_COOKED));
            Assert.True(Gui.shop_canvas.enabled);
            Do("wait 1");
            // One second into the wait the button reads 119 sec; after 119 more it shows its label
            // in the language set by SetLanguage 1.
            Assert.Equal("119 sec", Gui.shop_buy_text[1].text);
            Do("wait 119");
            Assert.Equal("Купить", Gui.shop_buy_text[1].text);
            Do("press BuyInShop 1");
            // The buy that goes through after the wait adds three more cooked meat, from 3 to 6.
            Assert.Equal(6, Count(FOOD_MEAT_COOKED));
        }
    }
}
