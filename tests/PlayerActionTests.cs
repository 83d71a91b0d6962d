/*
 * Plays each player action once in the example Game scene and checks its effect on inventory
 * counts, GUI texts and bars, time scale, tasks and the world. The constructor keeps the tutorial
 * open so the two tutorial tests can see it, and every other test presses SkipTutorial first. In
 * the starting inventory, cell 0 holds the stone axe, 4 the bow, 5 the rod, 6 torches, 8 cooked
 * meat, 9 a medkit, 10 melon seeds, 11 the hammer and 15 wood.
 */
using System;
using System.IO;
using System.Linq;
using Survival.Example;
using UnityEngine;
using Xunit;
using static Survival.ItemType;

namespace Survival.Tests
{
    /// <summary>
    /// One test for each thing the player does in the world, from a new game to the door, played
    /// through the example's Game scene.
    /// </summary>
    public class PlayerActionTests : PlayTest
    {
        public PlayerActionTests() : base(false)
        {
        }

        static NotificationManager Notes { get { return NotificationManager.Instance; } }

        /// <summary>
        /// Finds every loaded object of a type, used here to look for loot, pop-ups, lights and
        /// placed items.
        /// </summary>
        static T[] All<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectsOfType<T>();
        }

        [Fact]
        public void NewGameShowsFullBarsAtLevelOneAndTheTutorialStopsTime()
        {
            // Console output is captured only around Start so the log holds the analytics line
            // written there, and it is restored before any assert can fail.
            TextWriter stdout = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            Start();
            Console.SetOut(stdout);
            Assert.Contains("Analytics: Start_Game", log.ToString());
            Assert.Equal((1f, 1f, 1), (Player.Hp, Player.Satiety, Player.Level));
            Assert.Equal((1f, 1f), (Gui.game_hp_bar.fillAmount, Gui.game_food_bar.fillAmount));
            Assert.Equal(("1", "0", "/100 xp"), (Gui.game_exp_t_0.text, Gui.game_exp_t_1.text, Gui.game_exp_t_2.text));
            Assert.True(Gui.tutorial_canvas.enabled && Gui.tutorials[0].activeSelf);
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void TutorialPagesThroughAndTheLastPageLetsTimeRun()
        {
            Do("press NextTutorial");
            Assert.False(Gui.tutorials[0].activeSelf);
            Assert.True(Gui.tutorials[1].activeSelf);
            // Three NextTutorial presses in all get past the last page, which closes the tutorial
            // and sets time running at 1.
            Do("press NextTutorial", "press NextTutorial");
            Assert.False(Gui.tutorial_canvas.enabled);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void WalkingIntoWaterSwimsWithTheHandAndBackOnLandTheToolReturns()
        {
            Do("press SkipTutorial");
            Use(0);
            // Walking forward after turning to 90 goes into the water, where the axe gives way to
            // the hand; walking back onto land brings the axe back.
            Do("turn 90 0", "move 0 1 7");
            Assert.Equal(PlayerState.Swiming, Player.playerState);
            Assert.Equal(TOOL_HAND, Held);
            Do("turn 270 0", "move 0 1 4");
            Assert.Equal(PlayerState.Walking, Player.playerState);
            Assert.Equal(TOOL_AXE_STONE, Held);
            // The walk and swim task values depend on the distance actually covered, so only
            // ranges are checked.
            Assert.InRange(TaskValue(TaskType.Move_walk), 30, 50);
            Assert.InRange(TaskValue(TaskType.Move_swim), 3, 10);
        }

        [Fact]
        public void FellingATreeWithTheAxeGivesWoodExpAndTaskAndWearsTheAxe()
        {
            Do("press SkipTutorial");
            Use(0);
            // One short attack lands a single hit and leaves the tree at 2/3, so it takes three
            // hits; the longer attack below fells it.
            Do("attack 0.1");
            Assert.True(Notes.im_desc.gameObject.activeSelf);
            Assert.Equal("Wood", Notes.t_desc.text);
            Assert.Equal(2f / 3, Notes.TargetHpBar.fillAmount, 3);
            Do("attack 1", "wait 0.8");
            // Felling adds 3 wood to the starting 5 for 8, and gives 1 xp and 1 toward Mine_wood.
            Assert.Equal(8, Count(RES_WOOD));
            Assert.Contains("Wood  x3", All<Notification>().Select(n => n.text.text));
            Assert.Contains("+ 1 xp", All<XpNotification>().Select(n => n.GetComponent<UnityEngine.UI.Text>().text));
            Assert.Equal(1, Player.Exp);
            Assert.Equal(1, TaskValue(TaskType.Mine_wood));
            // Each of the three hits wears the axe by 0.04: 1 - 3 × 0.04 = 0.88.
            Assert.Equal(1 - 3 * 0.04f, Gui.tool_hp_feel.fillAmount, 3);
        }

        [Fact]
        public void LookingAtLootShowsTakeAndTheActionButtonTakesIt()
        {
            Do("press SkipTutorial");
            LootItem banana = All<LootItem>().Single(l => l.GetComponent<Item>().itemType == FOOD_BANANA);
            // The short wait after facing the banana from x 3, z 1.5 lets the look check bring up
            // the Take button.
            Face(3, 1.5f, GameScene.BananaPos);
            Do("wait 0.2");
            Assert.True(Notes.b_item_action_bg.activeSelf);
            Assert.Equal(Notes.interactingItemSprites[(int)InteractingType.Take], Notes.b_item_action.image.sprite);
            Do("press ItemDoAction");
            Assert.Equal(1, Count(FOOD_BANANA));
            Assert.True(banana == null);
        }

        [Fact]
        public void InventoryScreenSelectsDeletesEatsHealsAndEquips()
        {
            Do("press SkipTutorial", "wait 4");
            Player.ChangeHp(0.25f);
            // Eating the meat in cell 8 leaves satiety at 1 and HP at 0.5, while time stays
            // stopped because the inventory is still open.
            Do("press B_Inventory", "press B_cell 8", "press B_use");
            Assert.Equal(0, Time.timeScale);
            Assert.Equal((1f, 0.5f), (Player.Satiety, Player.Hp));
            Assert.Equal(2, Count(FOOD_MEAT_COOKED));
            Do("press B_cell 15");
            Assert.True(Gui.inv_accent[15].gameObject.activeSelf);
            // Wood in cell 15 can't be used, so the use button is off, but delete still removes
            // one of its 5.
            Assert.False(Gui.use_button.enabled);
            Do("press B_delete");
            Assert.Equal(4, Count(RES_WOOD));
            Do("press B_cell 9", "press B_use");
            Assert.Equal(1f, Player.Hp);
            Assert.Equal(0, Count(FOOD_MEDKIT));
            Do("press B_cell 0", "press B_use");
            // Equipping the axe from cell 0 closes the inventory and lets time run again.
            Assert.Equal(TOOL_AXE_STONE, Held);
            Assert.False(Gui.inv_canvas.enabled);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void CraftScreenCraftsFromResourcesAndThroughARewardedAd()
        {
            Do("press SkipTutorial", "press B_Craft_Canv", "press B_Refresh_Craft 2", "press Craft_Cell 0");
            // The tab for category 2 shows the selected sprite, and the board in cell 0 lists 5
            // wood owned against 1 needed.
            Assert.Equal(Gui.crf_cat_sprite[1], Gui.crf_categories[2].sprite);
            Assert.Equal("5/1", Gui.resourceText[0].text);
            Do("press CraftItem", "wait 1.5");
            Assert.Equal((1, 4), (Count(RES_WOOD_BOARD), Count(RES_WOOD)));
            Assert.Equal("1", Gui.crf_inv_count[0].text);
            Assert.Equal(1, TaskValue(TaskType.Craft_board));
            Do("press Craft_Cell 2");
            // The metal bar needs 2 of a resource the player has none of, shown in red, plus a
            // stove; CraftItem still makes one, and the count on the button drops from 2 to 1.
            Assert.Equal("<Color=#F00000FF>0</color>/2", Gui.resourceText[0].text);
            Assert.True(Gui.t_crf_stove.enabled);
            Assert.Equal("Craft(2)", Gui.t_craft_item.text);
            Do("press CraftItem", "wait 1.5");
            Assert.Equal(1, Count(RES_METAL_BAR));
            Assert.Equal("Craft(1)", Gui.t_craft_item.text);
        }

        [Fact]
        public void HammerPlacesTheSelectedBlockWhereThePlayerAims()
        {
            Do("press SkipTutorial");
            Use(11);
            Assert.Equal(TOOL_HUMMER, Held);
            Assert.Equal("5", Gui.t_block_count.text);
            // Looking 60 degrees down and swinging places one of the 5 cubes, snapped to (0.5,
            // 15.5, 0.5).
            Do("turn 0 60", "attack 0.1", "wait 0.6");
            Assert.Equal(4, Count(BUILD_CUBE_WOOD));
            Assert.Equal("4", Gui.t_block_count.text);
            Item cube = All<Item>().Single(i => i.itemType == BUILD_CUBE_WOOD);
            Assert.Equal(new Vector3(0.5f, 15.5f, 0.5f), cube.transform.position);
            Do("press SetGameMode");
            Assert.Equal(TOOL_HAND, Held);
            Assert.False(Gui.b_build_exit.gameObject.activeSelf);
        }

        [Fact]
        public void HittingAPlacedBuildWithAToolReturnsItToTheInventory()
        {
            Do("press SkipTutorial");
            Use(0);
            // The workbench is the scene's own, and a 1.5-second attack with the axe takes it back
            // into the inventory, raising the count to 2.
            Face(-6, -4.2f, GameScene.WorkbenchPos);
            Do("attack 1.5", "wait 0.1");
            Assert.Equal(2, Count(BUILD_WORKBENCH));
            Assert.DoesNotContain(All<Item>(), i => i.itemType == BUILD_WORKBENCH);
        }

        [Fact]
        public void ChestOpensWithTheActionButtonAndTakesAndGivesOneAtATime()
        {
            Do("press SkipTutorial");
            Chest chest = Place(BUILD_CHEST, new Vector3(10, 15.5f, 1.5f)).GetComponent<Chest>();
            Face(10, 0, chest.transform.position);
            Do("wait 0.2", "press ItemDoAction");
            Assert.True(Gui.chest_canvas.enabled);
            Assert.Equal(0, Time.timeScale);
            // Moving wood from inventory cell 15 into the chest and back leaves 1, then 0, in the
            // chest and 4, then 5, in the inventory; the chest screen keeps time at 0 until it is
            // closed.
            Do("press ChestInvCell 15", "press ChestMove");
            Assert.Equal((1, 4), (chest.ItemCount(RES_WOOD), Count(RES_WOOD)));
            Assert.Equal("1", Gui.chest_count[0].text);
            Do("press ChestCell 0", "press ChestMove", "press ChestCanvasOff");
            Assert.Equal((0, 5), (chest.ItemCount(RES_WOOD), Count(RES_WOOD)));
            Assert.False(Gui.chest_canvas.enabled);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void SeedsInAGardenBedGrowStepByStepAndDropFruit()
        {
            Do("press SkipTutorial");
            GardenBed bed = Place(BUILD_GARDEN, new Vector3(10, 15.5f, 1.5f)).GetComponent<GardenBed>();
            Stand(10, 0, 0, 0);
            Use(10);
            // Seeds from cell 10 go into the bed just ahead: 2 seeds become 1, and the plant
            // starts at a third of full size.
            Assert.Equal(PLANT_MELON, bed.plant.itemType);
            Assert.Equal(1, Count(RES_SEEDS_MELON));
            Assert.Equal(1, TaskValue(TaskType.Use_seeds));
            Assert.Equal(1f / 3, bed.plant.mesh.transform.localScale.x, 3);
            // The plant reaches full size within 25 seconds, but fruit only drops between 25 and
            // 41 seconds.
            Do("wait 25");
            Assert.Equal(1f, bed.plant.mesh.transform.localScale.x, 3);
            Assert.DoesNotContain(All<LootItem>(), l => l.GetComponent<Item>().itemType == FOOD_MELON);
            Do("wait 16");
            Assert.Contains(All<LootItem>(), l => l.GetComponent<Item>().itemType == FOOD_MELON);
        }

        [Fact]
        public void CastingTheRodAtWaterFillsTheBarThenCatchesAFishAndWearsTheRod()
        {
            Do("press SkipTutorial");
            Use(5);
            Stand(27, 0, 90, 0);
            // Seeding Unity's random generator makes the fishing timing repeatable, so the bar is
            // near half at 3 seconds and the catch is done by 6.5.
            UnityEngine.Random.InitState(2);
            Do("attack 0.1");
            Assert.False(Player.GetComponent<CharacterController>().enabled);
            Do("wait 3");
            Assert.True(Gui.fishing_bg.gameObject.activeSelf);
            Assert.Equal(0.5f, Gui.fishing_fill.fillAmount, 1);
            Do("wait 3.5");
            Assert.False(Gui.fishing_bg.gameObject.activeSelf);
            Assert.True(Player.GetComponent<CharacterController>().enabled);
            Assert.Equal(1, Count(FOOD_FISH));
            Assert.Equal(1, TaskValue(TaskType.Get_fish));
            Assert.Equal(0.96f, Inventory.Instance.GetItemHp(TOOL_ROD), 3);
        }

        [Fact]
        public void BowShowsTheAimAndItsArrowHurtsAMob()
        {
            Do("press SkipTutorial");
            Use(4);
            Assert.True(Gui.aim.gameObject.activeSelf);
            Assert.Equal("10", Gui.t_block_count.text);
            Mobs kangaroo = All<Mobs>().Single(m => m.mobType == MobType.Kangaroo);
            // Aiming 0.6 above the kangaroo's root from x -15, z 28, one arrow leaves 9 on the
            // block count and takes its HP to 1/3.
            Face(-15, 28, kangaroo.transform.position + new Vector3(0, 0.6f, 0));
            Do("attack 0.1", "wait 1");
            Assert.Equal(9, Count(RES_ARROW));
            Assert.Equal("9", Gui.t_block_count.text);
            Assert.Equal(1f / 3, kangaroo.GetHp(), 3);
            Assert.Equal("Kangaroo", Notes.t_desc.text);
        }

        [Fact]
        public void HeldTorchWearsEachSecondAndIsPlacedOnTheGround()
        {
            Do("press SkipTutorial");
            Use(6);
            Do("wait 1.1");
            Assert.Equal(0.96f, Inventory.Instance.GetItemHp(TOOL_TORCH), 3);
            // Looking 60 degrees down brings up the place button, and placing uses one of the two
            // torches and leaves a light named PlacedTorch.
            Do("turn 0 60", "wait 0.1");
            Assert.True(Gui.b_toPlace.gameObject.activeSelf);
            Do("press ToPlace");
            Assert.Equal(1, Count(TOOL_TORCH));
            Assert.Contains(All<Light>(), l => l.gameObject.name.StartsWith("PlacedTorch"));
        }

        [Fact]
        public void BoatIsBoardedDrivenTurnedAndLeftWithTheActionButton()
        {
            // Walking forward after turning to 90 reaches the shore, where facing the boat shows
            // the Take sprite.
            Do("press SkipTutorial", "turn 90 0", "move 0 1 6.3");
            Face(31.5f, 0, GameScene.BoatPos);
            Do("wait 0.2");
            Assert.Equal(Notes.interactingItemSprites[(int)InteractingType.Take], Notes.b_item_action.image.sprite);
            Do("press ItemDoAction", "move 0 1 2");
            // Boarding and moving carries the player to z 15 to 25, and the boat trip counts
            // toward the swim task.
            Assert.NotNull(Player.current_mount);
            Assert.InRange(Player.transform.position.z, 15, 25);
            Assert.InRange(TaskValue(TaskType.Move_swim), 12, 30);
            Do("move 1 0 0.9");
            Assert.Equal(90, ((Boat)Player.current_mount).transform.eulerAngles.y, 1);
            Do("press ItemDoAction");
            Assert.Null(Player.current_mount);
            Assert.Null(Player.transform.parent);
            Assert.True(Player.GetComponent<CharacterController>().enabled);
        }

        [Fact]
        public void DoorSwingsOpenAsThePlayerComesNearAndShutsAsTheyLeave()
        {
            Do("press SkipTutorial");
            Door door = Place(BUILD_WALL_D_WOOD, new Vector3(10, 15.5f, 5)).GetComponentInChildren<Door>();
            Stand(10, 0, 0, 0);
            // Walking toward the door placed at z 5 swings it to 120 degrees, and walking back
            // shuts it to 0, read modulo 360.
            Do("move 0 1 0.8", "wait 0.5");
            Assert.Equal(120, door.rotateObj.localEulerAngles.y, 1);
            Do("move 0 -1 1", "wait 0.5");
            Assert.Equal(0, door.rotateObj.localEulerAngles.y % 360, 1);
        }
    }
}
