/*
 * Builds the example scene's game data in code. Static tables hold start stacks, item and build
 * names, plants, shop and starter packs and supply loads, and factories turn them into recipes,
 * tasks, merchandise and prefab GameObjects. Prefabs fills the shared item table from ItemNames
 * and Builds and gives each item that has one a prefab. It then sets up the arrow, mob, bird, pet,
 * supply box and airplane prefabs on the managers. The small helpers each take a fresh object, add
 * colliders and components, and set fixed numbers. Tasks and Packs need a parent Transform,
 * because each task or pack is a component on its own new object under it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using static Survival.ItemType;

namespace Survival.Example
{
    /// <summary>
    /// The scene's data: items, recipes, tasks, packs, and the prefabs and world objects they use.
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>
        /// Stacks as (item, count) pairs: (TOOL_TORCH, 2) is two torches and (RES_ARROW, 10) is ten
        /// arrows.
        /// </summary>
        static readonly (ItemType, int)[] StartInventory =
        {
            (TOOL_AXE_STONE, 1), (TOOL_PICK_WOOD, 1), (TOOL_SPEAR_WOOD, 1), (TOOL_HUMMER, 1),
            (TOOL_BOW, 1), (TOOL_ROD, 1), (TOOL_TORCH, 2), (RES_ARROW, 10),
            (FOOD_MEAT_COOKED, 3), (FOOD_MEDKIT, 1), (RES_SEEDS_MELON, 2), (BUILD_CUBE_WOOD, 5),
            (BUILD_CHEST, 1), (BUILD_GARDEN, 1), (BUILD_WORKBENCH, 1), (RES_WOOD, 5), (RES_ROCK, 5)
        };

        /// <summary>
        /// English and Russian name of every item that is not a build.
        /// </summary>
        static readonly (ItemType type, string en, string ru)[] ItemNames =
        {
            (TOOL_HAND, "Hand", "Рука"), (TOOL_HUMMER, "Hammer", "Молоток"),
            (TOOL_AXE_STONE, "Stone axe", "Каменный топор"), (TOOL_AXE_METAL, "Metal axe", "Железный топор"),
            (TOOL_PICK_WOOD, "Wooden pick", "Деревянная кирка"), (TOOL_PICK_METAL, "Metal pick", "Железная кирка"),
            (TOOL_SPEAR_WOOD, "Wooden spear", "Деревянное копьё"), (TOOL_SPEAR_METAL, "Metal spear", "Железное копьё"),
            (TOOL_BOW, "Bow", "Лук"), (TOOL_ROD, "Fishing rod", "Удочка"), (TOOL_TORCH, "Torch", "Факел"),
            (RES_WOOD, "Wood", "Дерево"), (RES_ROCK, "Rock", "Камень"), (RES_LEAF, "Leaf", "Лист"),
            (RES_ORE_COAL, "Coal", "Уголь"), (RES_ORE_METAL, "Metal ore", "Железная руда"),
            (RES_ORE_GOLD, "Gold ore", "Золотая руда"), (RES_WOOD_BOARD, "Board", "Доска"),
            (RES_METAL_BAR, "Metal bar", "Слиток железа"), (RES_GOLD_BAR, "Gold bar", "Слиток золота"),
            (RES_POWDER, "Powder", "Порох"), (RES_PAPER, "Paper", "Бумага"), (RES_ARROW, "Arrow", "Стрела"),
            (RES_POT, "Pot", "Котелок"), (RES_SEEDS_MELON, "Melon seeds", "Семена дыни"),
            (RES_SEEDS_BANANA, "Banana seeds", "Семена банана"), (RES_SEEDS_POTATO, "Potato seeds", "Семена картофеля"),
            (FOOD_FISH, "Fish", "Рыба"), (FOOD_FISH_COOKED, "Cooked fish", "Жареная рыба"),
            (FOOD_MEAT, "Meat", "Мясо"), (FOOD_MEAT_COOKED, "Cooked meat", "Жареное мясо"),
            (FOOD_POTATO, "Potato", "Картофель"), (FOOD_POTATO_COOKED, "Baked potato", "Печёный картофель"),
            (FOOD_CONSERV, "Canned food", "Консервы"), (FOOD_DESERT, "Dessert", "Десерт"),
            (FOOD_BANANA, "Banana", "Банан"), (FOOD_MELON, "Melon", "Дыня"),
            (FOOD_SOUP_FISH, "Fish soup", "Уха"), (FOOD_SOUP_MEAT, "Meat soup", "Мясной суп"),
            (FOOD_SOUP_VEGAN, "Vegetable soup", "Овощной суп"), (FOOD_WATER, "Water", "Вода"),
            (FOOD_MEDKIT, "Medkit", "Аптечка"), (OTHER_MAP, "Map", "Карта"),
            (PLANT_BANANA, "Banana palm", "Банановая пальма"), (PLANT_MELON, "Melon plant", "Куст дыни"),
            (PLANT_POTATO, "Potato plant", "Куст картофеля"), (OTHER_BOAT, "Boat", "Лодка")
        };

        /// <summary>
        /// Every build: its build type, the tag of its placed object, and its names. A row whose type
        /// ends in _WOOD stands for the wood, stone and metal ones that follow it in ItemType.
        /// </summary>
        static readonly (ItemType type, BuildType build, string tag, string en, string ru)[] Builds =
        {
            (BUILD_CUBE_WOOD, BuildType.CubeWood, "Cube", "Wooden block", "Деревянный блок"),
            (BUILD_CUBE_STONE, BuildType.CubeStone, "Cube", "Stone block", "Каменный блок"),
            (BUILD_CUBE_METAL, BuildType.CubeMetal, "Cube", "Metal block", "Железный блок"),
            (BUILD_WALL_WOOD, BuildType.Wall, "Wall", "wall", "Стена"),
            (BUILD_WALL_W_WOOD, BuildType.WallWindow, "Wall", "window wall", "Стена с окном"),
            (BUILD_WALL_D_WOOD, BuildType.WallDoor, "Wall", "door wall", "Стена с дверью"),
            (BUILD_PLATFORM_WOOD, BuildType.Platform, "Platform", "floor", "Пол"),
            (BUILD_ROOF_WOOD, BuildType.Platform, "Platform", "roof", "Крыша"),
            (BUILD_FENCE_WOOD, BuildType.Fence, "Build", "fence", "Забор"),
            (BUILD_STAIR_WOOD, BuildType.Stair, "Build", "stairs", "Лестница"),
            (BUILD_STOVE, BuildType.Stove, "Build", "Stove", "Печь"),
            (BUILD_WORKBENCH, BuildType.Workbench, "Build", "Workbench", "Верстак"),
            (BUILD_GARDEN, BuildType.Gardenbed, "Build", "Garden bed", "Грядка"),
            (BUILD_BONFIRE, BuildType.Bonfire, "Build", "Bonfire", "Костёр"),
            (BUILD_BED, BuildType.Bed, "Build", "Bed", "Кровать"),
            (BUILD_TABLE, BuildType.Table, "Build", "Table", "Стол"),
            (BUILD_CHAIR, BuildType.Chair, "Build", "Chair", "Стул"),
            (BUILD_WARDROBE, BuildType.Wardrobe, "Build", "Wardrobe", "Шкаф"),
            (BUILD_CHEST, BuildType.Chest, "Build", "Chest", "Сундук")
        };

        /// <summary>
        /// Indexed by the offset m in Prefabs: 0 wood, 1 stone, 2 metal. The English word is put
        /// before the build name and the Russian one in brackets after it, so the third member of a
        /// family takes the metal names.
        /// </summary>
        static readonly (string en, string ru)[] Materials = { ("Wooden", "дерево"), ("Stone", "камень"), ("Metal", "железо") };

        /// <summary>
        /// Only these three builds get a crafting area in MakeBuild, and the value becomes that
        /// area's CraftStation demand. The values are the same RecipeDemand members that recipes
        /// ask for.
        /// </summary>
        static readonly Dictionary<ItemType, RecipeDemand> Stations = new Dictionary<ItemType, RecipeDemand>
        {
            { BUILD_WORKBENCH, RecipeDemand.Workbench }, { BUILD_STOVE, RecipeDemand.Stove }, { BUILD_BONFIRE, RecipeDemand.Bonfire }
        };

        /// <summary>
        /// Plant, its fruit: the seeds of each grow the plant.
        /// </summary>
        static readonly (ItemType seeds, ItemType plant, ItemType fruit)[] Plants =
        {
            (RES_SEEDS_MELON, PLANT_MELON, FOOD_MELON),
            (RES_SEEDS_BANANA, PLANT_BANANA, FOOD_BANANA),
            (RES_SEEDS_POTATO, PLANT_POTATO, FOOD_POTATO)
        };

        /// <summary>
        /// Builds a new list on each call. Each R row gives the tab type, the product, the station
        /// it needs (no for none), the task type stored on the recipe (TaskType.Null for none) and
        /// the ingredient stacks.
        /// </summary>
        static List<Recipe> Recipes()
        {
            // Short local aliases keep each row on one line; they only rename enum values.
            RecipeType tool = RecipeType.Tool, build = RecipeType.Build, items = RecipeType.Items, food = RecipeType.Food;
            RecipeDemand no = RecipeDemand.None, wb = RecipeDemand.Workbench, stove = RecipeDemand.Stove, fire = RecipeDemand.Bonfire;
            return new List<Recipe>
            {
                R(tool, TOOL_AXE_STONE, no, TaskType.Null, (RES_WOOD, 2), (RES_ROCK, 2)),
                R(tool, TOOL_PICK_WOOD, no, TaskType.Null, (RES_WOOD, 3)),
                R(tool, TOOL_ROD, no, TaskType.Craft_rod, (RES_WOOD, 3)),
                R(tool, TOOL_BOW, wb, TaskType.Craft_bow, (RES_WOOD, 3)),
                R(tool, TOOL_TORCH, no, TaskType.Craft_torch, (RES_WOOD, 1)),
                R(tool, TOOL_PICK_METAL, wb, TaskType.Craft_pick_metal, (RES_METAL_BAR, 2), (RES_WOOD, 1)),
                R(tool, TOOL_AXE_METAL, wb, TaskType.Craft_axe_metal, (RES_METAL_BAR, 2), (RES_WOOD, 1)),
                R(tool, TOOL_SPEAR_METAL, wb, TaskType.Craft_spear_metal, (RES_METAL_BAR, 1), (RES_WOOD, 2)),
                R(build, BUILD_CUBE_WOOD, no, TaskType.Null, (RES_WOOD, 2)),
                R(build, BUILD_WALL_WOOD, no, TaskType.Null, (RES_WOOD, 3)),
                R(build, BUILD_WALL_D_WOOD, no, TaskType.Null, (RES_WOOD, 4)),
                R(build, BUILD_PLATFORM_WOOD, no, TaskType.Null, (RES_WOOD, 3)),
                R(build, BUILD_CHEST, wb, TaskType.Null, (RES_WOOD_BOARD, 4)),
                R(build, BUILD_GARDEN, no, TaskType.Null, (RES_WOOD, 3), (RES_ROCK, 1)),
                R(build, BUILD_WORKBENCH, no, TaskType.Null, (RES_WOOD, 4)),
                R(build, BUILD_BONFIRE, no, TaskType.Null, (RES_WOOD, 2), (RES_ROCK, 2)),
                R(build, BUILD_STOVE, wb, TaskType.Null, (RES_ROCK, 6)),
                R(items, RES_WOOD_BOARD, no, TaskType.Craft_board, (RES_WOOD, 1)),
                R(items, RES_ARROW, no, TaskType.Craft_arrow, (RES_WOOD, 1), (RES_ROCK, 1)),
                R(items, RES_METAL_BAR, stove, TaskType.Null, (RES_ORE_METAL, 2)),
                R(items, RES_POT, stove, TaskType.Null, (RES_METAL_BAR, 1)),
                R(food, FOOD_MEAT_COOKED, fire, TaskType.Null, (FOOD_MEAT, 1)),
                R(food, FOOD_FISH_COOKED, fire, TaskType.Null, (FOOD_FISH, 1)),
                R(food, FOOD_SOUP_FISH, stove, TaskType.Craft_soup, (FOOD_FISH, 1), (RES_POT, 1))
            };
        }

        /// <summary>
        /// Spreads the (item, count) pairs into two parallel lists filled in the same loop, so
        /// resources[i] always pairs with count[i] and both have the same length. With no pairs,
        /// both lists are empty rather than null.
        /// </summary>
        static Recipe R(RecipeType type, ItemType item, RecipeDemand demand, TaskType task, params (ItemType, int)[] needs)
        {
            Recipe r = new Recipe { recipeType = type, itemType = item, recipeDemand = demand, taskType = task };
            r.resources = new List<ItemType>();
            r.count = new List<int>();
            foreach (var (res, count) in needs)
            {
                r.resources.Add(res);
                r.count.Add(count);
            }
            return r;
        }

        /// <summary>
        /// Each call creates eight new task objects under parent. The bool selects daily (true) or
        /// regular tasks and the int is the experience reward. The float target is the amount the
        /// task text names, for example 50 for "Walk 50 m" and 3 for "Chop 3 trees". Trailing pairs
        /// are item rewards.
        /// </summary>
        static List<Task> Tasks(Transform parent)
        {
            return new List<Task>
            {
                MakeTask(parent, true, "Chop 3 trees", "Сруби 3 дерева", 20, TaskType.Mine_wood, 3, (RES_WOOD_BOARD, 2)),
                MakeTask(parent, true, "Walk 50 m", "Пройди 50 м", 10, TaskType.Move_walk, 50, (FOOD_WATER, 1)),
                MakeTask(parent, true, "Mine 2 stones", "Добудь 2 камня", 10, TaskType.Mine_stone, 2),
                MakeTask(parent, false, "Catch a fish", "Поймай рыбу", 30, TaskType.Get_fish, 1, (FOOD_SOUP_FISH, 1), (RES_ARROW, 5)),
                MakeTask(parent, false, "Swim 30 m", "Проплыви 30 м", 15, TaskType.Move_swim, 30),
                MakeTask(parent, false, "Hunt", "Охота", 20, TaskType.Get_meat, 1, (FOOD_MEAT_COOKED, 1)),
                MakeTask(parent, false, "Plant seeds", "Посади семена", 10, TaskType.Use_seeds, 1),
                MakeTask(parent, false, "Make boards", "Сделай доски", 10, TaskType.Craft_board, 2, (RES_WOOD, 3))
            };
        }

        /// <summary>
        /// Hangs a Task component on a new object named by the English text. lname keeps English at
        /// index 0 and Russian at index 1. Each task carries exactly one Tasks goal. Rewards become
        /// TaskReward entries in the given order, so "Mine 2 stones", which passes none, gets an
        /// empty list.
        /// </summary>
        static Task MakeTask(Transform parent, bool daily, string en, string ru, int exp, TaskType type, float needed, params (ItemType, int)[] rewards)
        {
            Task task = Obj(en, parent, Vector3.zero).AddComponent<Task>();
            task.dailyTask = daily;
            task.lname = new List<string> { en, ru };
            task.taskList = new List<Tasks> { new Tasks { taskType = type, needed_value = needed } };
            task.rewardExp = exp;
            task.rewardItems = new List<TaskReward>(Rewards(rewards));
            return task;
        }

        /// <summary>
        /// Four packs of (item, count) stacks, the same number as the slots ShopScreens builds.
        /// </summary>
        static readonly (ItemType, int)[][] Merches =
        {
            new[] { (RES_WOOD, 10), (RES_ROCK, 10) },
            new[] { (FOOD_MEAT_COOKED, 3), (FOOD_WATER, 2) },
            new[] { (RES_ARROW, 20), (RES_WOOD_BOARD, 5) },
            new[] { (FOOD_MEDKIT, 2), (RES_METAL_BAR, 5) }
        };

        /// <summary>
        /// Two starter packs, as many as the BuyStarterPack buttons on the starter screen.
        /// </summary>
        static readonly (ItemType, int)[][] StarterPacks =
        {
            new[] { (TOOL_AXE_METAL, 1), (TOOL_PICK_METAL, 1), (RES_WOOD, 20) },
            new[] { (BUILD_CUBE_WOOD, 10), (BUILD_CHEST, 1), (OTHER_MAP, 1) }
        };

        /// <summary>
        /// Turns each pack into a Merchandise component on its own new "Pack" object under parent.
        /// The result keeps the array's order, so result[i] is packs[i].
        /// </summary>
        static List<Merchandise> Packs(Transform parent, (ItemType, int)[][] packs)
        {
            List<Merchandise> list = new List<Merchandise>();
            foreach ((ItemType, int)[] pack in packs)
            {
                Merchandise m = Obj("Pack", parent, Vector3.zero).AddComponent<Merchandise>();
                // Parallel arrays sized to the pack: item i and its count share an index and are
                // filled by tuple deconstruction. An empty pack gives two zero-length arrays.
                m.itemType = new ItemType[pack.Length];
                m.count = new int[pack.Length];
                for (int i = 0; i < pack.Length; i++)
                {
                    (m.itemType[i], m.count[i]) = pack[i];
                }
                list.Add(m);
            }
            return list;
        }

        /// <summary>
        /// What a supply drop may hold.
        /// </summary>
        static readonly (ItemType, int)[] Loads =
        {
            (RES_WOOD, 10), (RES_ROCK, 10), (FOOD_MEAT_COOKED, 2), (RES_ARROW, 10), (FOOD_MEDKIT, 1), (RES_METAL_BAR, 3)
        };

        /// <summary>
        /// Maps each (item, count) pair to a TaskReward at the same index; an empty input gives an
        /// empty array.
        /// </summary>
        static TaskReward[] Rewards((ItemType, int)[] items)
        {
            return Many(items.Length, i => new TaskReward { itemType = items[i].Item1, count = items[i].Item2 });
        }

        #region Prefabs
        /// <summary>
        /// Set by Prefabs to the configured arrow object; it stays null until Prefabs runs.
        /// </summary>
        static GameObject arrowPrefab;

        /// <summary>
        /// The item table with its prefabs, and the prefabs the managers spawn.
        /// </summary>
        static void Prefabs()
        {
            // Collects one prefab per item type. An item with no entry here ends up with a null
            // prefab, because TryGetValue writes the default value when the key is absent.
            Dictionary<ItemType, GameObject> prefab = new Dictionary<ItemType, GameObject>();
            foreach (var (type, en, ru) in ItemNames)
            {
                string n = type.ToString();
                // The tests run in order, so the narrower checks win: RES_SEEDS_MELON matches
                // SEEDS before the general RES_ check, and FOOD_MEDKIT matches HP before FOOD_.
                // PLANT_ and OTHER_ names fall through to OTHER.
                items.itemInfo.Add(Info(type, en, ru, n.StartsWith("TOOL_") ? ItemCategory.TOOL
                    : n.StartsWith("RES_SEEDS_") ? ItemCategory.SEEDS : n.StartsWith("RES_") ? ItemCategory.RESOURCE
                    : type == FOOD_MEDKIT ? ItemCategory.HP : n.StartsWith("FOOD_") ? ItemCategory.FOOD : ItemCategory.OTHER));
                // Food, plain resources and the map get a pick-up loot prefab. Seeds, rock and
                // tools get none here; rock gets its own breakable prefab further down.
                if (n.StartsWith("FOOD_") || (n.StartsWith("RES_") && !n.StartsWith("RES_SEEDS_") && type != RES_ROCK) || type == OTHER_MAP)
                {
                    prefab[type] = Loot(Prefab(n), type, 1);
                }
            }
            foreach (var (first, build, tag, en, ru) in Builds)
            {
                // A family row expands to three consecutive ItemType values (first, first+1,
                // first+2), one for each Materials entry. Cube rows are excluded because each cube
                // material has its own row. For example, BUILD_WALL_WOOD yields "Wooden wall",
                // "Stone wall" and "Metal wall", and its second member gets the Russian name
                // "Стена (камень)".
                bool family = first.ToString().EndsWith("_WOOD") && !first.ToString().StartsWith("BUILD_CUBE");
                for (int m = 0; m < (family ? 3 : 1); m++)
                {
                    ItemType type = first + m;
                    ItemInfo info = family ? Info(type, Materials[m].en + " " + en, ru + " (" + Materials[m].ru + ")", ItemCategory.BUILD)
                        : Info(type, en, ru, ItemCategory.BUILD);
                    info.buildType = build;
                    items.itemInfo.Add(info);
                    // The bed gets Bed instead of MakeBuild, so no tag is set on it. Every other
                    // build gets a MakeBuild prefab named after its enum value and tagged with the
                    // row's tag.
                    prefab[type] = type == BUILD_BED ? Bed(Prefab("Bed")) : MakeBuild(Prefab(type.ToString()), type, tag);
                }
            }
            // These run after the loops and replace any earlier entry. The torch stays a tool in
            // the item table, but its prefab is the PlacedTorch object with a Light.
            prefab[RES_ROCK] = Rock(Prefab("Rock"));
            prefab[OTHER_BOAT] = Boat(Prefab("Boat"));
            prefab[TOOL_TORCH] = Prefab("PlacedTorch");
            prefab[TOOL_TORCH].AddComponent<Light>();
            // Seeds and plant share one prefab object. The fruit must already be in the
            // dictionary; the ItemNames loop put it there, since each fruit is a FOOD_ item with a
            // loot prefab.
            foreach (var (seeds, plant, fruit) in Plants)
            {
                prefab[seeds] = prefab[plant] = MakePlant(plant, prefab[fruit]);
            }
            // Runs last so that every assignment above is seen.
            foreach (ItemInfo info in items.itemInfo)
            {
                prefab.TryGetValue(info.itemType, out info.prefab);
            }

            // The arrow is a thin 0.1 x 0.1 x 0.5 box with speed 30 and damage 2.
            GameObject arrow = arrowPrefab = Prefab("Arrow");
            Box(arrow, Vector3.zero, new Vector3(0.1f, 0.1f, 0.5f), true);
            Arrow a = arrow.AddComponent<Arrow>();
            a.speed = 30;
            a.damage = 2;

            // The four ground mobs get prefabs named after their enum names, with MakeMob choosing
            // the component. The bird gets its own Bird and Animation components and is added as a
            // fifth entry.
            mobs.mobInfo = new List<MobInfo>();
            foreach (MobType type in new[] { MobType.Kangaroo, MobType.Wolf, MobType.Snake, MobType.Сrocodile })
            {
                mobs.mobInfo.Add(new MobInfo { name = type.ToString(), mobType = type, prefab = MakeMob(Prefab(type.ToString()), type).gameObject });
            }
            mobs.birdPrefab = Prefab("Bird").AddComponent<Bird>();
            mobs.birdPrefab.anim = mobs.birdPrefab.gameObject.AddComponent<Animation>();
            mobs.mobInfo.Add(new MobInfo { name = "Bird", mobType = MobType.Bird, prefab = mobs.birdPrefab.gameObject });
            // Five materials named snake0 to snake4. The respawn bounds below span x from -40 to
            // -10 and z from -40 to 40.
            mobs.snake_materials = Many(5, i => new Material { name = "snake" + i });
            mobs.mobs_respawn_x0 = -40;
            mobs.mobs_respawn_x1 = -10;
            mobs.mobs_respawn_z0 = -40;
            mobs.mobs_respawn_z1 = 40;

            // Only two pet objects exist. The golden entries at indices 2 and 3 reuse the wolf and
            // kangaroo prefabs, so pets[i] lines up with petCells[i] by index. Only the first two
            // cells are free.
            Pet wolf = PetPrefab(PetType.Wolf), kangaroo = PetPrefab(PetType.Kangaroo);
            pets.pets = new List<Pet> { wolf, kangaroo, wolf, kangaroo };
            pets.petCells = new List<PetCell>
            {
                new PetCell { petType = PetType.Wolf, icon = Spr("pet_wolf"), lname = new[] { "Wolf", "Волк" }, forFree = true },
                new PetCell { petType = PetType.Kangaroo, icon = Spr("pet_kangaroo"), lname = new[] { "Kangaroo", "Кенгуру" }, forFree = true },
                new PetCell { petType = PetType.n3, icon = Spr("pet_wolf_gold"), lname = new[] { "Golden wolf", "Золотой волк" }, forFree = false },
                new PetCell { petType = PetType.n4, icon = Spr("pet_kangaroo_gold"), lname = new[] { "Golden kangaroo", "Золотой кенгуру" }, forFree = false }
            };

            // The supply box has a non-kinematic Rigidbody, so physics moves it. The airplane
            // keeps this Load component as its load and gets a Propeller child with a Rotor, 3
            // units along z.
            GameObject load = Prefab("Load", 9);
            Box(load, Vector3.zero, Vector3.one);
            load.AddComponent<Rigidbody>().isKinematic = false;
            Load l = load.AddComponent<Load>();
            l._name = "Supply box";
            l.sprite = Spr("load");
            GameObject plane = Prefab("Airplane");
            Obj("Propeller", plane.transform, new Vector3(0, 0, 3)).AddComponent<Rotor>();
            air.airplane = plane.AddComponent<Airplane>();
            air.airplane.speed = 20;
            air.airplane.load = l;
        }

        /// <summary>
        /// The sprite is requested by the enum name, so each item type's sprite is looked up under
        /// that exact name. lname holds English then Russian, and description is an empty array
        /// rather than null.
        /// </summary>
        static ItemInfo Info(ItemType type, string en, string ru, ItemCategory category)
        {
            return new ItemInfo
            {
                name = en, lname = new[] { en, ru }, itemType = type, itemCategoty = category,
                description = new string[0], sprite = Spr(type.ToString())
            };
        }

        /// <summary>
        /// A world item with a box of the given size on a layer; breakable ones lose hp to tools.
        /// </summary>
        static T AddItem<T>(GameObject go, int layer, float size, ItemType type, int count, float maxHp, bool breakable) where T : Item
        {
            // The box is a cube with side size: 0.5 for loot, 1 for rocks, builds, the bed and the
            // boat.
            go.layer = layer;
            Box(go, Vector3.zero, Vector3.one * size);
            T item = go.AddComponent<T>();
            item.itemType = type;
            item.count = count;
            item.maxHp = maxHp;
            item.canReceiveDamage = breakable;
            return item;
        }

        /// <summary>
        /// A rock on layer 9, tagged Ore, breakable with 3 max hp and holding 2 RES_ROCK.
        /// </summary>
        static GameObject Rock(GameObject go)
        {
            go.tag = "Ore";
            AddItem<Item>(go, 9, 1, RES_ROCK, 2, 3, true);
            return go;
        }

        /// <summary>
        /// An item lying about, taken with the action button.
        /// </summary>
        static GameObject Loot(GameObject go, ItemType type, int count)
        {
            // A half-unit box with 1 max hp that is not breakable, plus LootItem on the same
            // object.
            AddItem<Item>(go, 9, 0.5f, type, count, 1, false).gameObject.AddComponent<LootItem>();
            return go;
        }

        /// <summary>
        /// One unbreakable BUILD_BED with 1 max hp, with a Bed component beside the Item.
        /// </summary>
        static GameObject Bed(GameObject go)
        {
            AddItem<Item>(go, 9, 1, BUILD_BED, 1, 1, false).gameObject.AddComponent<Bed>();
            return go;
        }

        /// <summary>
        /// The collider that AddItem made a unit cube is stretched to 1.5 x 1 x 3. The kinematic
        /// Rigidbody makes the body follow its transform rather than gravity.
        /// </summary>
        static GameObject Boat(GameObject go)
        {
            AddItem<Item>(go, 9, 1, OTHER_BOAT, 1, 1, false).gameObject.AddComponent<Boat>();
            go.GetComponent<Collider>().size = new Vector3(1.5f, 1, 3);
            go.AddComponent<Rigidbody>().isKinematic = true;
            return go;
        }

        /// <summary>
        /// A placed build: a one-unit block on the builds layer that a tool breaks back into its item.
        /// </summary>
        static GameObject MakeBuild(GameObject go, ItemType type, string tag = "Build")
        {
            go.tag = tag;
            // Chest and garden bed skip AddItem. They get layer 10 and a box but no Item
            // component, and their own hp fields: 2 for the chest and 1 for the bed.
            if (type == BUILD_CHEST || type == BUILD_GARDEN)
            {
                go.layer = 10;
                Box(go, Vector3.zero, Vector3.one);
                if (type == BUILD_CHEST)
                {
                    go.AddComponent<Chest>().maxHp = 2;
                }
                else
                {
                    GardenBed bed = go.AddComponent<GardenBed>();
                    bed.hp = 1;
                    bed.sprite = Spr("garden");
                }
                return go;
            }
            AddItem<Item>(go, 10, 1, type, 1, 2, true);
            // Only the exact BUILD_WALL_D_WOOD value matches here; the stone and metal members of
            // its family are different values.
            if (type == BUILD_WALL_D_WOOD)
            {
                // The door object sits half a unit up with a 3 x 2 x 3 box that is larger than the
                // wall. Its Leaf child is the transform the Door rotates.
                GameObject door = Obj("Door", go.transform, new Vector3(0, 0.5f, 0), 12);
                Box(door, Vector3.zero, new Vector3(3, 2, 3), true);
                door.AddComponent<Door>().rotateObj = Obj("Leaf", door.transform, Vector3.zero).transform;
            }
            // Workbench, stove and bonfire get a 6 x 2 x 6 Area child whose CraftStation carries
            // the demand from Stations.
            if (Stations.TryGetValue(type, out RecipeDemand demand))
            {
                GameObject area = Obj("Area", go.transform, new Vector3(0, 0.5f, 0), 12);
                Box(area, Vector3.zero, new Vector3(6, 2, 6), true);
                area.AddComponent<CraftStation>().recipeDemand = demand;
            }
            return go;
        }

        /// <summary>
        /// Builds the plant prefab by type name. fruit points to the fruit's loot prefab, and
        /// spawnCenter sits a quarter unit below the root. growing_time 30, fruit_cd 10 and a 1.5
        /// fruit radius on a circle are set directly.
        /// </summary>
        static GameObject MakePlant(ItemType type, GameObject fruit)
        {
            GameObject go = Prefab(type.ToString());
            Plant plant = go.AddComponent<Plant>();
            plant.itemType = type;
            plant.mesh = Obj("Mesh", go.transform, new Vector3(0, 0.5f, 0));
            plant.fruit = fruit;
            plant.spawnCenter = Obj("SpawnCenter", go.transform, new Vector3(0, -0.25f, 0)).transform;
            plant.growing_time = 30;
            plant.fruit_cd = 10;
            plant.fruit_radius = 1.5f;
            plant.GenerateOnCircle = true;
            return go;
        }

        /// <summary>
        /// Wolf and Snake get their own components and Kangaroo a NeutralMob. Any other type falls
        /// to default and becomes a Crocodile.
        /// </summary>
        static Mobs MakeMob(GameObject go, MobType type)
        {
            switch (type)
            {
                case MobType.Wolf:
                    return Mob<Wolf>(go, type, "Wolf", "Волк");
                case MobType.Snake:
                    return Mob<Snake>(go, type, "Snake", "Змея");
                case MobType.Kangaroo:
                    return Mob<NeutralMob>(go, type, "Kangaroo", "Кенгуру");
                default:
                    return Mob<Crocodile>(go, type, "Crocodile", "Крокодил");
            }
        }

        /// <summary>
        /// A mob: its senses are a thin trigger slab at the player's height on layer 2 ("Ignore Raycast",
        /// so rays without a mask pass it), its body a "Hit" child.
        /// </summary>
        static T Mob<T>(GameObject go, MobType type, string en, string ru) where T : Mobs
        {
            // The root is on layer 2 with the 20 x 0.4 x 20 box centred 1.6 up. The Hit child's 1
            // x 1.2 x 1 box, centred 0.6 up, spans from the ground to 1.2 and is stored as coll.
            go.layer = 2;
            T mob = go.AddComponent<T>();
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<Rigidbody>().isKinematic = true;
            mob.anim = go.AddComponent<Animator>();
            go.AddComponent<MobTrigger>();
            Box(go, new Vector3(0, 1.6f, 0), new Vector3(20, 0.4f, 20), true);
            mob.coll = Box(Obj("Hit", go.transform, Vector3.zero, 13, "Mob"), new Vector3(0, 0.6f, 0), new Vector3(1, 1.2f, 1));
            mob.mobType = type;
            mob.mobName = new[] { en, ru };
            mob.mobSprite = Spr("mob_" + en);
            // Every mob type gets the same stats: 3 hp, walk 2, run 5 and damage 10.
            mob.maxHp = 3;
            mob.walkSped = 2;
            mob.runSpeed = 5;
            mob.damage = 10;
            mob.groundMob = true;
            // These type checks run on the added component: only AgrMob-derived mobs get an attack
            // distance, only Snake gets a skinned Mesh child, and only Crocodile gets the
            // amphibian flag and a Mesh child.
            if (mob is AgrMob agr)
            {
                agr.attack_dist = 3;
            }
            if (mob is Snake snake)
            {
                snake.meshRender = Obj("Mesh", go.transform, Vector3.zero).AddComponent<SkinnedMeshRenderer>();
            }
            if (mob is Crocodile croc)
            {
                croc.amphibian = true;
                croc.mesh = Obj("Mesh", go.transform, Vector3.zero).transform;
            }
            return mob;
        }

        /// <summary>
        /// The object is named "Pet" plus the enum name, for example PetWolf. It gets a
        /// NavMeshAgent, an Animator, damage 1 and attack distance 2.
        /// </summary>
        static Pet PetPrefab(PetType type)
        {
            GameObject go = Prefab("Pet" + type);
            go.AddComponent<NavMeshAgent>();
            Pet pet = go.AddComponent<Pet>();
            pet.petType = type;
            pet.anim = go.AddComponent<Animator>();
            pet.damage = 1;
            pet.attack_dist = 2;
            return pet;
        }
        #endregion
    }
}
