/*
 * Pushes hunger, damage, experience and HP straight into the player and reads the bars, texts and
 * screens that follow.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Survival.Tests
{
    /// <summary>
    /// Hunger, damage, experience and the lose screen.
    /// </summary>
    public class PlayerStatsTests : GameTest
    {
        [Fact]
        public void HungerHurtsAtZeroWithoutTheRedFlash()
        {
            Do("press SkipTutorial");
            Player.Eat(-1);
            // With satiety at 0, about 2 seconds of hunger cost 0.01 HP, and hunger damage shows
            // no red flash.
            Do("wait 2.1");
            Assert.Equal(0.99f, Player.Hp, 4);
            Assert.Equal(0, Player.Satiety);
            Assert.False(Gui.dmgImage.gameObject.activeSelf);
        }

        [Fact]
        public void DamageWithinItsCooldownIsIgnored()
        {
            Do("press SkipTutorial");
            // Damage 10 takes 0.1 HP; the second hit lands inside the cooldown and is lost, while
            // a hit after 0.8 seconds takes HP from 0.9 to 0.8.
            Player.ReceiveDamage(10, DmgType.Mobs);
            Player.ReceiveDamage(10, DmgType.Mobs);
            Assert.Equal(0.9f, Player.Hp, 4);
            Do("wait 0.8");
            Player.ReceiveDamage(10, DmgType.Mobs);
            Assert.Equal(0.8f, Player.Hp, 4);
        }

        [Fact]
        public void LowSatietyShowsItsRewardWhichRefillsThroughAnAd()
        {
            Do("press SkipTutorial");
            Player.Eat(-0.505f);
            // Eat(-0.505) puts satiety just under half, yet the reward button only responds after
            // about 2 seconds.
            Assert.False(Press("RewardStats 1"));
            Do("wait 2.1", "press RewardStats 1");
            Assert.Equal(1, Gui.game_food_bar.fillAmount);
            Assert.False(Gui.sat_rewards[0].activeSelf);
        }

        [Fact]
        public void ExpGainRisesOneLevelAtATimeAndTheInventoryShowsIt()
        {
            Do("press SkipTutorial");
            // 350 xp at level 1 pays 100 for level 2 and stops there, leaving 250 of the next 200;
            // a later GainExp(0) pays 200 for level 3, leaving 50 of 500.
            Player.GainExp(350);
            Do("wait 0.1", "press B_Inventory");
            Assert.Equal(new[] { "level 2", "250/", "200 xp" }, new[] { Gui.inv_exp_t_0.text, Gui.inv_exp_t_1.text, Gui.inv_exp_t_2.text });
            Do("press B_Inventory");
            Player.GainExp(0);
            Do("wait 2", "press B_Inventory");
            Assert.Equal(new[] { "level 3", "50/", "500 xp" }, new[] { Gui.inv_exp_t_0.text, Gui.inv_exp_t_1.text, Gui.inv_exp_t_2.text });
        }

        [Fact]
        public void HpSliderAtZeroLosesAndMainMenuLeavesTheScene()
        {
            Do("press SkipTutorial");
            Do("slide SliderHp 0");
            Assert.True(Gui.lose_canvas.enabled);
            Assert.Equal(0, Time.timeScale);
            Do("press MainMenu");
            Assert.Empty(Object.FindObjectsOfType<Player>());
        }
    }
}
