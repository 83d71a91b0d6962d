/*
 * Plays the Game scene through one test per system: mobs, pets, the bars, experience, losing,
 * saving, sleep, the clock and weather, tasks, the shops, supply drops, the map, language, ads,
 * the test controls and the animated helpers. Most tests start past the tutorial with
 * SkipTutorial, some setting the player's pose first, then type commands, step frames and read GUI
 * labels, canvases and inventory counts. RunUntil steps frames against a deadline for events with
 * no fixed time, and Find fetches the one instance of a type in the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Survival.Example;
using Xunit;
using static Survival.ItemType;
using Object = UnityEngine.Object;

namespace Survival.Tests
{
    /// <summary>
    /// One test for each of the game's systems, from mobs to the visual helpers, played through the
    /// Game scene as a player would.
    /// </summary>
    public class GameSystemTests : GameTest
    {
        /// <summary>
        /// Runs frames until the condition holds or the seconds run out; tells whether it held.
        /// </summary>
        internal static bool RunUntil(Func<bool> done, float seconds)
        {
            // The condition is checked before each frame, so one that already holds runs no
            // frames; the frame budget is seconds divided by EngineHost.Step.
            for (int i = 0; i < seconds / EngineHost.Step && !done(); i++)
            {
                EngineHost.RunFrame();
            }
            // Checked once more so a condition met on the very last frame still counts.
            return done();
        }

        internal static T Find<T>() where T : Object
        {
            // Single throws when the scene has none or more than one, which fails the test.
            return Object.FindObjectsOfType<T>().Single();
        }

        [Fact]
        public void HostileMobWakesChasesAndBitesThePlayer()
        {
            Wolf wolf = Find<Wolf>();
            Stand(-30, 24, 180, 0);
            Do("press SkipTutorial");
            // RunUntil stops on the first frame where health drops below full, so the bar read
            // below shows that first hit alone: 1 down to 0.9.
            Assert.True(RunUntil(() => Player.Hp < 1, 5));
            Assert.Equal(Mobs.MobBeh.Attack, wolf.mobBeh);
            Assert.True(Vector3.Distance(wolf.transform.position, Player.transform.position) < 4);
            Assert.Equal(0.9f, Gui.game_hp_bar.fillAmount, 3);
            Assert.True(Gui.dmgImage.gameObject.activeSelf);
        }

        [Fact]
        public void FreePetComesThroughAnAdAndFollowsThePlayer()
        {
            Do("press SkipTutorial", "press PetShopCanvas");
            Assert.Equal(new[] { "Wolf", "Kangaroo", "Golden wolf", "Golden kangaroo" }, Gui.pet_name.Select(t => t.text));
            Do("press BuyPet 0");
            Pet pet = Find<Pet>();
            Assert.False(Gui.petShop_canvas.enabled);
            Assert.Equal(PetType.Wolf, pet.petType);
            Assert.Contains(pet, Player.pets);
            Assert.True(Vector3.Distance(pet.transform.position, Player.transform.position) < 15);
            Do("move -1 0 4", "wait 5");
            Assert.True(Vector3.Distance(pet.transform.position, Player.transform.position) < 6);
        }

        [Fact]
        public void SatietyFallsAndALowBarIsRefilledThroughAnAd()
        {
            Do("press SkipTutorial", "wait 9");
            // After 9 seconds the food bar reads 0.96, and while the bars are this high the reward
            // button does not take a press.
            Assert.Equal(0.96f, Gui.game_food_bar.fillAmount, 3);
            Assert.False(Press("RewardStats 0"));
            Player.ReceiveDamage(60, DmgType.Mobs);
            // Once 60 damage has been taken the same button takes the press, fills the health bar
            // back to 1 and hides its reward.
            Do("press RewardStats 0");
            Assert.Equal(1, Gui.game_hp_bar.fillAmount);
            Assert.False(Gui.hp_rewards[0].activeSelf);
        }

        [Fact]
        public void ExpPopsUpAndTheLevelRisesAtItsThreshold()
        {
            Do("press SkipTutorial");
            Player.GainExp(60);
            Player.GainExp(50);
            Do("wait 0.1");
            // Find needs a single pop-up here, and it shows only the first gain of 60.
            Assert.Equal("+ 60 xp", Find<XpNotification>().GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("60", Gui.game_exp_t_1.text);
            Do("wait 1");
            // 60 + 50 = 110 experience leaves 10 shown at level 2, so 100 went into reaching it;
            // 10 out of the new 200 gives the bar 10 / 200 = 0.05.
            Assert.Equal(new[] { "2", "10", "/200 xp" }, new[] { Gui.game_exp_t_0.text, Gui.game_exp_t_1.text, Gui.game_exp_t_2.text });
            Assert.Equal(0.05f, Gui.game_exp_bar.fillAmount, 3);
        }

        [Fact]
        public void LosingShowsTheDaysAndContinueThroughAnAdRestores()
        {
            Do("press SkipTutorial");
            Player.ReceiveDamage(100, DmgType.Mobs);
            Assert.True(Gui.lose_canvas.enabled);
            Assert.False(Gui.game_canvas.enabled);
            Assert.Equal("1", Gui.daysSurvive_text.text);
            // Losing stops time; the continue ad below restarts it and sets health and satiety
            // back to full.
            Assert.Equal(0, Time.timeScale);
            Do("press RewardContinue");
            Assert.False(Gui.lose_canvas.enabled);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal((1f, 1f), (Player.Hp, Player.Satiety));
        }

        [Fact]
        public void PauseSavesAndAContinuedStartBringsThePlayerBack()
        {
            Do("press SkipTutorial", "move -1 0 1", "press Pause");
            Assert.True(Gui.pause_canvas.enabled);
            Assert.Equal(0, Time.timeScale);
            Do("press Save");
            Assert.True(Gui.t_saving.enabled);
            Assert.Equal("4%", Gui.t_save_percent.text);
            Do("wait 1.3");
            Assert.True(Gui.t_saved.enabled);
            Vector3 saved = Player.transform.position;
            // Start with continueGame sets the continue pref and reloads the scene without
            // clearing prefs, so the saved game is loaded: the tutorial stays hidden and the
            // player is back where the save found them.
            Start(continueGame: true);
            Assert.False(Gui.tutorial_canvas.enabled);
            Assert.Equal(saved, Player.transform.position);
        }

        [Fact]
        public void SleepingInTheBedPassesEightHours()
        {
            Stand(GameScene.BedPos.x, GameScene.BedPos.z + 1.5f, 180, 25);
            Do("press SkipTutorial", "wait 0.2");
            // The action button's sprite is compared with the Sleep entry of
            // interactingItemSprites, so facing the bed must offer sleeping before the press.
            Assert.Equal(GameScene.Buttons["ItemDoAction"][0].image.sprite, NotificationManager.Instance.interactingItemSprites[(int)InteractingType.Sleep]);
            Do("press ItemDoAction");
            Assert.True(Gui.sleep_canvas.enabled);
            Assert.Equal("08:00", Gui.t_sl_timer.text);
            Do("wait 5");
            Assert.False(Gui.sleep_canvas.enabled);
            Assert.True(Gui.game_canvas.enabled);
            Assert.Equal("16:00", Gui.t_time.text);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void ClockRunsAndDustWeatherBlendsIn()
        {
            Do("press SkipTutorial", "press SetDust", "wait 60");
            Assert.Equal(("09:00", "1"), (Gui.t_time.text, Gui.t_day.text));
            Assert.Equal(100, RenderSettings.fogEndDistance, 3);
            // The Color32 is converted to a Color, each channel divided by 255, before the exact
            // comparison with the fog color.
            Assert.Equal((Color)new Color32(240, 235, 200, 255), RenderSettings.fogColor);
            Assert.Equal(0.9f, WorldManager.Instance.sun.intensity, 3);
            Assert.True(WorldManager.Instance.weather.dustSpec.particle.gameObject.activeSelf);
        }

        [Fact]
        public void FinishedTaskPaysAndShowsDoneInTheTaskList()
        {
            Do("press SkipTutorial");
            TaskManager.Instance.SendTask(TaskType.Mine_stone, 2);
            Assert.True(Gui.taskNotification.gameObject.activeSelf);
            Do("wait 0.1", "press TaskCanvas");
            Assert.Equal(5, Gui.current_tasks.Count);
            Do("press TaskDaily True");
            // Switching to the daily list shows three tasks; the stone-mining task sent above is
            // the third and the only one marked done.
            Assert.Equal(new[] { "Chop 3 trees", "Walk 50 m", "Mine 2 stones" }, Gui.current_tasks.Select(p => p.description.text));
            Assert.Equal(new[] { false, false, true }, Gui.current_tasks.Select(p => p.isCompleImage.sprite == Gui.task_complete_sprite));
            Assert.Equal(("x20", "x2"), (Gui.current_tasks[0].rewardText[0].text, Gui.current_tasks[0].rewardText[1].text));
            Assert.Equal("x10", Gui.current_tasks[2].rewardText[0].text);
            // The Exp of 10 matches the finished task's first reward, x10.
            Assert.Equal(10, Player.Exp);
        }

        [Fact]
        public void ShopListsPacksAndABuyAddsItsItemsAndStartsTheWait()
        {
            Do("press SkipTutorial", "press ShopCanvas");
            Assert.Equal("10 Wood\n10 Rock", Gui.shop_count[0].text);
            Assert.Equal("2 Medkit\n5 Metal bar", Gui.shop_count[3].text);
            Do("press BuyInShop 0");
            // The pack adds 10 of each, so both counts go from 5 to 15.
            Assert.Equal((15, 15), (Count(RES_WOOD), Count(RES_ROCK)));
            Assert.False(Gui.shop_canvas.enabled);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal("120 sec", Gui.shop_buy_text[2].text);
        }

        [Fact]
        public void StarterPackBoughtThroughAnAdAddsItsItems()
        {
            Do("press SkipTutorial", "press StarterPacksCanvas");
            Assert.Equal("Metal axe\nMetal pick\n20 Wood", Gui.t_starter[0].text);
            Assert.Equal("10 Wooden block\nChest\nMap", Gui.t_starter[1].text);
            Do("press BuyStarterPack 1");
            // Pack 1 adds 10 blocks, a chest and a map, so the counts move from 5, 1 and 0 to 15,
            // 2 and 1, and the map button is expected to appear.
            Assert.Equal((15, 2, 1), (Count(BUILD_CUBE_WOOD), Count(BUILD_CHEST), Count(OTHER_MAP)));
            Assert.False(Gui.starterPack_canvas.enabled);
            Assert.True(Gui.map_button.gameObject.activeSelf);
        }

        [Fact]
        public void SupplyDropLandsAndItsLoadsAreTaken()
        {
            Do("press SkipTutorial");
            // The drop has no fixed time, so frames run for up to 140 seconds until exactly one
            // Load exists.
            Assert.True(RunUntil(() => Object.FindObjectsOfType<Load>().Length == 1, 140));
            Load load = Find<Load>();
            Do("wait 4");
            Stand(load.transform.position.x, load.transform.position.z - 1.5f, 0, 25);
            Do("wait 0.2", "press ItemDoAction");
            Assert.True(Gui.load_canvas.enabled);
            Dictionary<ItemType, int> expected = new Dictionary<ItemType, int>();
            for (int i = 0; i < 3; i++)
            {
                // Each icon's sprite name must parse as an ItemType name; Enum.Parse throws
                // otherwise.
                ItemType type = Enum.Parse<ItemType>(Gui.i_load_icon[i].sprite.name);
                // A type starts from its current inventory count the first time it is seen and
                // adds each slot's amount, so slots sharing a type add up: with 5 owned and slots
                // of 3 and 4, the expected count is 12.
                expected[type] = (expected.ContainsKey(type) ? expected[type] : Count(type)) + int.Parse(Gui.t_load_count[i].text);
            }
            Do("press TakeLoads", "wait 0.2");
            Assert.All(expected, e => Assert.Equal(e.Value, Count(e.Key)));
            Assert.False(Gui.load_canvas.enabled);
            // Press returns false once the emptied drop offers no action.
            Assert.False(Press("ItemDoAction"));
        }

        [Fact]
        public void MapShowsThePlayerAndTrackerMarkersWhileOpen()
        {
            Stand(GameScene.MapPos.x, GameScene.MapPos.z - 1.2f, 0, 40);
            Do("press SkipTutorial", "wait 0.2", "press ItemDoAction", "press B_Inventory", "press B_Inventory", "press B_Map_Canv");
            Assert.True(Gui.map_canvas.enabled);
            Assert.Equal(new Vector3(2.5f, 0.9f, 0), Gui.i_player.rectTransform.localPosition);
            Transform map = Gui.i_map.transform;
            // Instantiate names each clone after its prefab with (Clone) appended, so only the
            // tracker markers match and the map's other child is left out.
            Func<IEnumerable<Transform>> markers = () => Enumerable.Range(0, map.childCount).Select(map.GetChild).Where(t => t.name == "i_tracker(Clone)");
            Assert.Equal(2, map.childCount);
            Assert.Equal(new Vector3(10, 10, 0), markers().Single().localPosition);
            Do("press B_Map_Canv");
            Assert.Empty(markers());
        }

        [Fact]
        public void ChosenLanguageSwitchesTextsAndNamesAndIsRemembered()
        {
            Do("press SkipTutorial", "press SetLanguage 1", "wait 0.2");
            Assert.Equal("Сохранение...", Gui.t_saving.text);
            Assert.Equal("Дерево", NotificationManager.Instance.t_desc.text);
            EngineHost.Reset();
            // EngineHost.Reset and Start keep the prefs, unlike the constructor's DeleteAll, so
            // the chosen language is read back on the new load.
            Start();
            Assert.Equal(ELang.Russian, LocalizationManager.Instance.language);
            Assert.Equal("Сохранено", Gui.t_saved.text);
        }

        [Fact]
        public void InterstitialComesAtItsIntervalAndTheAdsPanelShowsTheTimes()
        {
            AdsManager.Instance.adsInterval = 5;
            Do("press SkipTutorial", "wait 6.5", "press AdsCanvas ads");
            Assert.True(Gui.adsCanvas.enabled);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("ads", Gui.adsText.text);
            // With the interval at 5 seconds and 6.5 seconds waited, the labels are expected to
            // read 1 second since the ad and 6 since the last reward.
            Assert.Equal("last ad: 1sec", Gui.adTimeText.text);
            Assert.Equal("last reward: 6sec", Gui.rewardTimeText.text);
        }

        [Fact]
        public void HpSliderAndSetHandTestControls()
        {
            Do("press SkipTutorial");
            Do("slide SliderHp 0.3");
            Assert.Equal(0.3f, Gui.game_hp_bar.fillAmount);
            Do("press B_Inventory", "press B_cell 0", "press B_use", "press B_Inventory", "press SetHand");
            // SetHand is expected to replace whatever B_use put in hand with TOOL_HAND.
            Assert.Equal(TOOL_HAND, WeaponManager.Instance.current_weapon.GetItemType());
            Assert.False(Gui.inv_canvas.enabled);
        }

        [Fact]
        public void MenusTweenInAndHelpersAnimate()
        {
            Transform hint = Gui.tutorials[1].transform.GetChild(0), pause = Gui.pause_canvas.transform.GetChild(0);
            Press("NextTutorial");
            // The hint sits at zero scale right after the press, so its tween grows it from
            // nothing; the pause panel is checked the same way below.
            Assert.Equal(Vector3.zero, hint.localScale);
            Do("press SkipTutorial");
            Airplane plane = Object.Instantiate(AirplaneManager.Instance.airplane);
            Gui.TaskNotification();
            Do("wait 0.1");
            // A tenth of a second is enough to turn the plane's first child off a z angle of 0.
            Assert.NotEqual(0, plane.transform.GetChild(0).localEulerAngles.z, 3);
            Press("Pause");
            Assert.Equal(Vector3.zero, pause.localScale);
            Do("wait 1");
            Assert.Equal(1, hint.localScale.x, 3);
            // Pause sets the time scale to 0, as PauseSavesAndAContinuedStartBringsThePlayerBack
            // checks, so the panel reaching full size during the wait relies on its tween running
            // on unscaled time through the ignoretimescale option.
            Assert.Equal(1, pause.localScale.x, 3);
            // The task notification's second child is expected not to be at scale 1 after the same
            // wait.
            Assert.NotEqual(1, Gui.taskNotification.transform.GetChild(1).localScale.x, 3);
            Assert.Equal(50, Camera.main.layerCullDistances[13]);
        }
    }
}
