/*
 * Changes the player, inventory, tasks, clock and world, saves through GameManager or the pause
 * menu, then starts again with continueGame and checks what came back. The restart tests check
 * that a restart loads a save only when there is one, and that being moved to the saved spot is
 * not counted as walking.
 */
using System.Linq;
using Survival.Example;
using UnityEngine;
using Xunit;
using static Survival.ItemType;
using static Survival.Tests.GameSystemTests;
using Object = UnityEngine.Object;

namespace Survival.Tests
{
    /// <summary>
    /// What a save keeps through a continued start, and when a restart loads it.
    /// </summary>
    public class SaveTests : GameTest
    {
        [Fact]
        public void SaveKeepsThePlayerInventoryTasksAndClock()
        {
            Do("press SkipTutorial");
            // 30 damage leaves 0.7 HP and Eat(-0.2) leaves 0.8 satiety; both are compared after
            // rounding to three places.
            Player.ReceiveDamage(30, DmgType.Hunger);
            Player.Eat(-0.2f);
            Player.SetExp(150);
            Inventory.Instance.RemoveItem(RES_WOOD, 2);
            // One wear takes the axe to 0.96, and 5 minus 2 wood leaves 3 in a cell that is still
            // there, so the count stays at 17 cells.
            Inventory.Instance.DamageToItem(TOOL_AXE_STONE);
            WeaponManager.Instance.SelectWeapon(TOOL_AXE_STONE);
            TaskManager.Instance.SendTask(TaskType.Move_walk, 20);
            TaskManager.Instance.SendTask(TaskType.Mine_stone, 2);
            WorldManager.Instance.SetTime(new WorldTime { day = 3, hour = 21, minute = 15 });
            Stand(5, -5, 90, 0);
            Do("wait 0.5");
            GameManager.Instance.Save();
            Start(continueGame: true);
            Assert.Equal((0.7, 0.8, 60, 2), (System.Math.Round(Player.Hp, 3), System.Math.Round(Player.Satiety, 3), Player.Exp, Player.Level));
            Assert.Equal(new Vector3(5, 16, -5), Player.transform.position);
            Assert.Equal(90, Player.transform.eulerAngles.y, 3);
            Assert.Equal(TOOL_AXE_STONE, WeaponManager.Instance.current_weapon.GetItemType());
            Assert.Equal((3, 0.96f), (Count(RES_WOOD), Inventory.Instance.GetItemHp(TOOL_AXE_STONE)));
            Assert.Equal(17, Inventory.Instance.items.Count);
            // Task 1 keeps its 20 walked and is not completed, while task 2, given its 2 stones,
            // is completed.
            Assert.Equal(20, TaskManager.Instance.taskList[1].taskList[0].current_value);
            Assert.False(TaskManager.Instance.taskList[1].IsCompleted());
            Assert.True(TaskManager.Instance.taskList[2].IsCompleted());
            Assert.Equal(("21:15", "3"), (Gui.t_time.text, Gui.t_day.text));
        }

        [Fact]
        public void SaveKeepsTheWorld()
        {
            Do("press SkipTutorial");
            ResourceManager.Instance.trees[0].ReceiveDamage(3);
            Item rock = Object.FindObjectsOfType<Item>().Single(i => i.itemType == RES_ROCK);
            rock.ReceiveDamage(1);
            Find<Snake>().ReceiveDamage(3);
            Chest chest = Object.Instantiate(ItemManager.Instance.GetItemInfo(BUILD_CHEST).prefab, new Vector3(2, 15.5f, -2), Quaternion.identity).GetComponent<Chest>();
            chest.AddItem(RES_WOOD, 4);
            chest.ReceiveDamage(1);
            GardenBed bed = Object.Instantiate(ItemManager.Instance.GetItemInfo(BUILD_GARDEN).prefab, new Vector3(-2, 15.5f, 2), Quaternion.identity).GetComponent<GardenBed>();
            bed.PlantSeeds(RES_SEEDS_MELON);
            PetManager.Instance.BuyPet(0);
            Do("wait 31");
            Vector3 petAt = Find<Pet>().transform.position;
            int items = Object.FindObjectsOfType<Item>().Length;
            GameManager.Instance.Save();
            Start(continueGame: true);
            Do("wait 0.1");

            // The felled tree is back among the 3 trees, and the item count matches the count
            // before saving, so loading neither loses nor duplicates items.
            Assert.Equal(3, Object.FindObjectsOfType<Tree>().Length);
            Assert.Equal(items, Object.FindObjectsOfType<Item>().Length);
            rock = Object.FindObjectsOfType<Item>().Single(i => i.itemType == RES_ROCK);
            Assert.Equal((GameScene.RockPos, 2f / 3), (rock.transform.position, rock.GetHp()));
            Assert.True(Find<Snake>().IsAlive());
            Assert.Equal(4, Object.FindObjectsOfType<Mobs>().Length);
            chest = Find<Chest>();
            // The chest keeps its position, its 4 wood and the half HP left by one hit.
            Assert.Equal((new Vector3(2, 15.5f, -2), 4, 0.5f), (chest.transform.position, chest.ItemCount(RES_WOOD), chest.GetHp()));
            bed = Find<GardenBed>();
            Assert.Equal(PLANT_MELON, bed.plant.itemType);
            // Fruit came between 25 and 41 seconds in the garden test, so with 31 seconds grown
            // before saving, 11 more are enough only if growth was saved.
            Assert.True(RunUntil(() => Object.FindObjectsOfType<Item>().Any(i => i.itemType == FOOD_MELON), 11));
            Pet pet = Find<Pet>();
            Assert.True(Vector3.Distance(petAt, pet.transform.position) < 0.5f);
            // The loaded pet stands within 0.5 of where it was saved and is the only entry in
            // Player.pets.
            Assert.Equal(new[] { pet }, Player.pets);
            GameManager.Instance.Save();
            Start(continueGame: true);
            Assert.Equal(3, Object.FindObjectsOfType<Tree>().Length);
        }

        [Fact]
        public void LoadedMobKeepsItsHpAndDiesOnTheHitItAllows()
        {
            Stand(-30, 28.5f, 0, 35);
            // With pitch 35 aimed at the wolf, the 0.6-second attack hits it before the game is
            // saved from the pause menu; after the continued start one hit kills it, so its
            // reduced HP was loaded.
            Do("press SkipTutorial", "attack 0.6", "press Pause", "press Save", "wait 1.3");
            Start(continueGame: true);
            Wolf wolf = Find<Wolf>();
            Do("turn 0 35", "attack 0.1");
            Assert.False(wolf.IsAlive());
        }

        [Fact]
        public void RestartPaysNoWalkForTheMoveToTheSavedSpot()
        {
            Stand(0, -30, 180, 0);
            GameManager.Instance.Save();
            Do("press SkipTutorial", "press Pause", "press Restart", "wait 1.1");
            // Being placed at the saved spot on restart adds nothing to task 1, the walk task
            // counted in the save test.
            Assert.Equal(0, TaskManager.Instance.taskList[1].taskList[0].current_value);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RestartLoadsTheSaveOnlyWhenThereIsOne(bool saved)
        {
            Stand(4, 6, 90, 0);
            if (saved)
            {
                GameManager.Instance.Save();
            }
            Do("press SkipTutorial", "move 0 1 1", "press Pause", "press Restart");
            // With a save, restart returns the player to the saved (4, 16, 6) and skips the
            // tutorial; without one the player goes to PlayerStart and sees the tutorial, and a
            // continued start matches in both cases.
            Assert.Equal(saved ? new Vector3(4, 16, 6) : GameScene.PlayerStart, Player.transform.position);
            Assert.Equal(!saved, Gui.tutorial_canvas.enabled);
            Start(continueGame: true);
            Assert.Equal(!saved, Gui.tutorial_canvas.enabled);
        }
    }
}
