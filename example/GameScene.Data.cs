using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Survival.Example
{
    /// <summary>
    /// The scene's data: items, recipes, tasks, packs, and the prefabs and world objects they use.
    /// </summary>
    public static partial class GameScene
    {
        static readonly (ItemType, int)[] StartInventory =
        {
            (ItemType.TOOL_AXE_STONE, 1), (ItemType.TOOL_PICK_WOOD, 1), (ItemType.TOOL_SPEAR_WOOD, 1), (ItemType.TOOL_HUMMER, 1),
            (ItemType.TOOL_BOW, 1), (ItemType.TOOL_ROD, 1), (ItemType.TOOL_TORCH, 2), (ItemType.RES_ARROW, 10),
            (ItemType.FOOD_MEAT_COOKED, 3), (ItemType.FOOD_MEDKIT, 1), (ItemType.RES_SEEDS_MELON, 2), (ItemType.BUILD_CUBE_WOOD, 5),
            (ItemType.BUILD_CHEST, 1), (ItemType.BUILD_GARDEN, 1), (ItemType.BUILD_WORKBENCH, 1), (ItemType.RES_WOOD, 5), (ItemType.RES_ROCK, 5)
        };

        /// <summary>
        /// English and Russian name of every item that is not a build.
        /// </summary>
        static readonly (ItemType type, string en, string ru)[] ItemNames =
        {
            (ItemType.TOOL_HAND, "Hand", "Рука"), (ItemType.TOOL_HUMMER, "Hammer", "Молоток"),
            (ItemType.TOOL_AXE_STONE, "Stone axe", "Каменный топор"), (ItemType.TOOL_AXE_METAL, "Metal axe", "Железный топор"),
            (ItemType.TOOL_PICK_WOOD, "Wooden pick", "Деревянная кирка"), (ItemType.TOOL_PICK_METAL, "Metal pick", "Железная кирка"),
            (ItemType.TOOL_SPEAR_WOOD, "Wooden spear", "Деревянное копьё"), (ItemType.TOOL_SPEAR_METAL, "Metal spear", "Железное копьё"),
            (ItemType.TOOL_BOW, "Bow", "Лук"), (ItemType.TOOL_ROD, "Fishing rod", "Удочка"), (ItemType.TOOL_TORCH, "Torch", "Факел"),
            (ItemType.RES_WOOD, "Wood", "Дерево"), (ItemType.RES_ROCK, "Rock", "Камень"), (ItemType.RES_LEAF, "Leaf", "Лист"),
            (ItemType.RES_ORE_COAL, "Coal", "Уголь"), (ItemType.RES_ORE_METAL, "Metal ore", "Железная руда"),
            (ItemType.RES_ORE_GOLD, "Gold ore", "Золотая руда"), (ItemType.RES_WOOD_BOARD, "Board", "Доска"),
            (ItemType.RES_METAL_BAR, "Metal bar", "Слиток железа"), (ItemType.RES_GOLD_BAR, "Gold bar", "Слиток золота"),
            (ItemType.RES_POWDER, "Powder", "Порох"), (ItemType.RES_PAPER, "Paper", "Бумага"), (ItemType.RES_ARROW, "Arrow", "Стрела"),
            (ItemType.RES_POT, "Pot", "Котелок"), (ItemType.RES_SEEDS_MELON, "Melon seeds", "Семена дыни"),
            (ItemType.RES_SEEDS_BANANA, "Banana seeds", "Семена банана"), (ItemType.RES_SEEDS_POTATO, "Potato seeds", "Семена картофеля"),
            (ItemType.FOOD_FISH, "Fish", "Рыба"), (ItemType.FOOD_FISH_COOKED, "Cooked fish", "Жареная рыба"),
            (ItemType.FOOD_MEAT, "Meat", "Мясо"), (ItemType.FOOD_MEAT_COOKED, "Cooked meat", "Жареное мясо"),
            (ItemType.FOOD_POTATO, "Potato", "Картофель"), (ItemType.FOOD_POTATO_COOKED, "Baked potato", "Печёный картофель"),
            (ItemType.FOOD_CONSERV, "Canned food", "Консервы"), (ItemType.FOOD_DESERT, "Dessert", "Десерт"),
            (ItemType.FOOD_BANANA, "Banana", "Банан"), (ItemType.FOOD_MELON, "Melon", "Дыня"),
            (ItemType.FOOD_SOUP_FISH, "Fish soup", "Уха"), (ItemType.FOOD_SOUP_MEAT, "Meat soup", "Мясной суп"),
            (ItemType.FOOD_SOUP_VEGAN, "Vegetable soup", "Овощной суп"), (ItemType.FOOD_WATER, "Water", "Вода"),
            (ItemType.FOOD_MEDKIT, "Medkit", "Аптечка"), (ItemType.OTHER_MAP, "Map", "Карта"),
            (ItemType.PLANT_BANANA, "Banana palm", "Банановая пальма"), (ItemType.PLANT_MELON, "Melon plant", "Куст дыни"),
            (ItemType.PLANT_POTATO, "Potato plant", "Куст картофеля"), (ItemType.OTHER_BOAT, "Boat", "Лодка")
        };

        /// <summary>
        /// Every build: its build type, the tag of its placed object, and its names. A row whose type
        /// ends in _WOOD stands for the wood, stone and metal ones that follow it in ItemType.
        /// </summary>
        static readonly (ItemType type, BuildType build, string tag, string en, string ru)[] Builds =
        {
            (ItemType.BUILD_CUBE_WOOD, BuildType.CubeWood, "Cube", "Wooden block", "Деревянный блок"),
            (ItemType.BUILD_CUBE_STONE, BuildType.CubeStone, "Cube", "Stone block", "Каменный блок"),
            (ItemType.BUILD_CUBE_METAL, BuildType.CubeMetal, "Cube", "Metal block", "Железный блок"),
            (ItemType.BUILD_WALL_WOOD, BuildType.Wall, "Wall", "wall", "Стена"),
            (ItemType.BUILD_WALL_W_WOOD, BuildType.WallWindow, "Wall", "window wall", "Стена с окном"),
            (ItemType.BUILD_WALL_D_WOOD, BuildType.WallDoor, "Wall", "door wall", "Стена с дверью"),
            (ItemType.BUILD_PLATFORM_WOOD, BuildType.Platform, "Platform", "floor", "Пол"),
            (ItemType.BUILD_ROOF_WOOD, BuildType.Platform, "Platform", "roof", "Крыша"),
            (ItemType.BUILD_FENCE_WOOD, BuildType.Fence, "Build", "fence", "Забор"),
            (ItemType.BUILD_STAIR_WOOD, BuildType.Stair, "Build", "stairs", "Лестница"),
            (ItemType.BUILD_STOVE, BuildType.Stove, "Build", "Stove", "Печь"),
            (ItemType.BUILD_WORKBENCH, BuildType.Workbench, "Build", "Workbench", "Верстак"),
            (ItemType.BUILD_GARDEN, BuildType.Gardenbed, "Build", "Garden bed", "Грядка"),
            (ItemType.BUILD_BONFIRE, BuildType.Bonfire, "Build", "Bonfire", "Костёр"),
            (ItemType.BUILD_BED, BuildType.Bed, "Build", "Bed", "Кровать"),
            (ItemType.BUILD_TABLE, BuildType.Table, "Build", "Table", "Стол"),
            (ItemType.BUILD_CHAIR, BuildType.Chair, "Build", "Chair", "Стул"),
            (ItemType.BUILD_WARDROBE, BuildType.Wardrobe, "Build", "Wardrobe", "Шкаф"),
            (ItemType.BUILD_CHEST, BuildType.Chest, "Build", "Chest", "Сундук")
        };

        static readonly (string en, string ru)[] Materials = { ("Wooden", "дерево"), ("Stone", "камень"), ("Metal", "железо") };

        static readonly Dictionary<ItemType, RecipeDemand> Stations = new Dictionary<ItemType, RecipeDemand>
        {
            { ItemType.BUILD_WORKBENCH, RecipeDemand.Workbench }, { ItemType.BUILD_STOVE, RecipeDemand.Stove }, { ItemType.BUILD_BONFIRE, RecipeDemand.Bonfire }
        };

        /// <summary>
        /// Plant, its fruit: the seeds of each grow the plant.
        /// </summary>
        static readonly (ItemType seeds, ItemType plant, ItemType fruit)[] Plants =
        {
            (ItemType.RES_SEEDS_MELON, ItemType.PLANT_MELON, ItemType.FOOD_MELON),
            (ItemType.RES_SEEDS_BANANA, ItemType.PLANT_BANANA, ItemType.FOOD_BANANA),
            (ItemType.RES_SEEDS_POTATO, ItemType.PLANT_POTATO, ItemType.FOOD_POTATO)
        };

        static List<Recipe> Recipes()
        {
            RecipeDemand no = RecipeDemand.None, wb = RecipeDemand.Workbench, st = RecipeDemand.Stove, fire = RecipeDemand.Bonfire;
            ItemType wood = ItemType.RES_WOOD, rock = ItemType.RES_ROCK, board = ItemType.RES_WOOD_BOARD, bar = ItemType.RES_METAL_BAR;
            return new List<Recipe>
            {
                R(RecipeType.Tool, ItemType.TOOL_AXE_STONE, no, TaskType.Null, (wood, 2), (rock, 2)),
                R(RecipeType.Tool, ItemType.TOOL_PICK_WOOD, no, TaskType.Null, (wood, 3)),
                R(RecipeType.Tool, ItemType.TOOL_SPEAR_WOOD, no, TaskType.Null, (wood, 2)),
                R(RecipeType.Tool, ItemType.TOOL_HUMMER, no, TaskType.Null, (wood, 2), (rock, 1)),
                R(RecipeType.Tool, ItemType.TOOL_ROD, no, TaskType.Craft_rod, (wood, 3)),
                R(RecipeType.Tool, ItemType.TOOL_BOW, wb, TaskType.Craft_bow, (wood, 3)),
                R(RecipeType.Tool, ItemType.TOOL_TORCH, no, TaskType.Craft_torch, (wood, 1)),
                R(RecipeType.Tool, ItemType.TOOL_PICK_METAL, wb, TaskType.Craft_pick_metal, (bar, 2), (wood, 1)),
                R(RecipeType.Tool, ItemType.TOOL_AXE_METAL, wb, TaskType.Craft_axe_metal, (bar, 2), (wood, 1)),
                R(RecipeType.Tool, ItemType.TOOL_SPEAR_METAL, wb, TaskType.Craft_spear_metal, (bar, 1), (wood, 2)),
                R(RecipeType.Build, ItemType.BUILD_CUBE_WOOD, no, TaskType.Null, (wood, 2)),
                R(RecipeType.Build, ItemType.BUILD_WALL_WOOD, no, TaskType.Null, (wood, 3)),
                R(RecipeType.Build, ItemType.BUILD_WALL_D_WOOD, no, TaskType.Null, (wood, 4)),
                R(RecipeType.Build, ItemType.BUILD_PLATFORM_WOOD, no, TaskType.Null, (wood, 3)),
                R(RecipeType.Build, ItemType.BUILD_CHEST, wb, TaskType.Null, (board, 4)),
                R(RecipeType.Build, ItemType.BUILD_GARDEN, no, TaskType.Null, (wood, 3), (rock, 1)),
                R(RecipeType.Build, ItemType.BUILD_WORKBENCH, no, TaskType.Null, (wood, 4)),
                R(RecipeType.Build, ItemType.BUILD_BONFIRE, no, TaskType.Null, (wood, 2), (rock, 2)),
                R(RecipeType.Build, ItemType.BUILD_STOVE, wb, TaskType.Null, (rock, 6)),
                R(RecipeType.Build, ItemType.BUILD_BED, wb, TaskType.Null, (board, 4), (wood, 2)),
                R(RecipeType.Items, ItemType.RES_WOOD_BOARD, no, TaskType.Craft_board, (wood, 1)),
                R(RecipeType.Items, ItemType.RES_ARROW, no, TaskType.Craft_arrow, (wood, 1), (rock, 1)),
                R(RecipeType.Items, ItemType.RES_METAL_BAR, st, TaskType.Null, (ItemType.RES_ORE_METAL, 2)),
                R(RecipeType.Items, ItemType.RES_POT, st, TaskType.Null, (bar, 1)),
                R(RecipeType.Food, ItemType.FOOD_MEAT_COOKED, fire, TaskType.Null, (ItemType.FOOD_MEAT, 1)),
                R(RecipeType.Food, ItemType.FOOD_FISH_COOKED, fire, TaskType.Null, (ItemType.FOOD_FISH, 1)),
                R(RecipeType.Food, ItemType.FOOD_POTATO_COOKED, fire, TaskType.Null, (ItemType.FOOD_POTATO, 1)),
                R(RecipeType.Food, ItemType.FOOD_SOUP_FISH, st, TaskType.Craft_soup, (ItemType.FOOD_FISH, 1), (ItemType.RES_POT, 1))
            };
        }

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

        static List<Task> Tasks(Transform parent)
        {
            return new List<Task>
            {
                MakeTask(parent, true, "Chop 3 trees", "Сруби 3 дерева", 20, TaskType.Mine_wood, 3, (ItemType.RES_WOOD_BOARD, 2)),
                MakeTask(parent, true, "Walk 50 m", "Пройди 50 м", 10, TaskType.Move_walk, 50, (ItemType.FOOD_WATER, 1)),
                MakeTask(parent, true, "Mine 4 stones", "Добудь 4 камня", 10, TaskType.Mine_stone, 4),
                MakeTask(parent, false, "Catch a fish", "Поймай рыбу", 30, TaskType.Get_fish, 1, (ItemType.FOOD_SOUP_FISH, 1), (ItemType.RES_ARROW, 5)),
                MakeTask(parent, false, "Swim 30 m", "Проплыви 30 м", 15, TaskType.Move_swim, 30),
                MakeTask(parent, false, "Hunt", "Охота", 20, TaskType.Get_meat, 1, (ItemType.FOOD_MEAT_COOKED, 1)),
                MakeTask(parent, false, "Plant seeds", "Посади семена", 10, TaskType.Use_seeds, 1),
                MakeTask(parent, false, "Make boards", "Сделай доски", 10, TaskType.Craft_board, 2, (ItemType.RES_WOOD, 3))
            };
        }

        static Task MakeTask(Transform parent, bool daily, string en, string ru, int exp, TaskType type, float needed, params (ItemType, int)[] rewards)
        {
            Task task = Obj(en, parent, Vector3.zero).AddComponent<Task>();
            task.dailyTask = daily;
            task.lname = new List<string> { en, ru };
            task.taskList = new List<Tasks> { new Tasks { taskType = type, needed_value = needed } };
            task.rewardExp = exp;
            task.rewardItems = new List<TaskReward>();
            foreach (var (item, count) in rewards)
            {
                task.rewardItems.Add(new TaskReward { itemType = item, count = count });
            }
            return task;
        }

        static readonly (ItemType, int)[][] Merches =
        {
            new[] { (ItemType.RES_WOOD, 10), (ItemType.RES_ROCK, 10) },
            new[] { (ItemType.FOOD_MEAT_COOKED, 3), (ItemType.FOOD_WATER, 2) },
            new[] { (ItemType.RES_ARROW, 20), (ItemType.RES_WOOD_BOARD, 5) },
            new[] { (ItemType.FOOD_MEDKIT, 2), (ItemType.RES_METAL_BAR, 5) }
        };

        static readonly (ItemType, int)[][] StarterPacks =
        {
            new[] { (ItemType.TOOL_AXE_METAL, 1), (ItemType.TOOL_PICK_METAL, 1), (ItemType.RES_WOOD, 20) },
            new[] { (ItemType.BUILD_CUBE_WOOD, 10), (ItemType.BUILD_CHEST, 1), (ItemType.OTHER_MAP, 1) }
        };

        static List<Merchandise> Packs(Transform parent, (ItemType, int)[][] packs)
        {
            List<Merchandise> list = new List<Merchandise>();
            foreach ((ItemType, int)[] pack in packs)
            {
                Merchandise m = Obj("Pack", parent, Vector3.zero).AddComponent<Merchandise>();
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

        static TaskReward[] LoadTypes()
        {
            return new[]
            {
                new TaskReward { itemType = ItemType.RES_WOOD, count = 10 }, new TaskReward { itemType = ItemType.RES_ROCK, count = 10 },
                new TaskReward { itemType = ItemType.FOOD_MEAT_COOKED, count = 2 }, new TaskReward { itemType = ItemType.RES_ARROW, count = 10 },
                new TaskReward { itemType = ItemType.FOOD_MEDKIT, count = 1 }, new TaskReward { itemType = ItemType.RES_METAL_BAR, count = 3 }
            };
        }

        #region Prefabs
        static GameObject arrowPrefab;

        /// <summary>
        /// The item table with its prefabs, and the prefabs the managers spawn.
        /// </summary>
        static void Prefabs()
        {
            Dictionary<ItemType, GameObject> prefab = new Dictionary<ItemType, GameObject>();
            foreach (var (type, en, ru) in ItemNames)
            {
                string n = type.ToString();
                items.itemInfo.Add(Info(type, en, ru, n.StartsWith("TOOL_") ? ItemCategory.TOOL
                    : n.StartsWith("RES_SEEDS_") ? ItemCategory.SEEDS : n.StartsWith("RES_") ? ItemCategory.RESOURCE
                    : type == ItemType.FOOD_MEDKIT ? ItemCategory.HP : n.StartsWith("FOOD_") ? ItemCategory.FOOD : ItemCategory.OTHER));
                if (n.StartsWith("FOOD_") || (n.StartsWith("RES_") && !n.StartsWith("RES_SEEDS_") && type != ItemType.RES_ROCK) || type == ItemType.OTHER_MAP)
                {
                    prefab[type] = Loot(Prefab(n), type, 1);
                }
            }
            foreach (var (first, build, tag, en, ru) in Builds)
            {
                bool family = first.ToString().EndsWith("_WOOD") && !first.ToString().StartsWith("BUILD_CUBE");
                for (int m = 0; m < (family ? 3 : 1); m++)
                {
                    ItemType type = first + m;
                    ItemInfo info = family ? Info(type, Materials[m].en + " " + en, ru + " (" + Materials[m].ru + ")", ItemCategory.BUILD)
                        : Info(type, en, ru, ItemCategory.BUILD);
                    info.buildType = build;
                    items.itemInfo.Add(info);
                    prefab[type] = type == ItemType.BUILD_BED ? Bed(Prefab("Bed")) : MakeBuild(Prefab(type.ToString()), type, tag);
                }
            }
            prefab[ItemType.RES_ROCK] = Rock(Prefab("Rock"));
            prefab[ItemType.OTHER_BOAT] = Boat(Prefab("Boat"));
            prefab[ItemType.TOOL_TORCH] = Prefab("PlacedTorch");
            prefab[ItemType.TOOL_TORCH].AddComponent<Light>();
            foreach (var (seeds, plant, fruit) in Plants)
            {
                prefab[seeds] = prefab[plant] = MakePlant(plant, prefab[fruit]);
            }
            foreach (ItemInfo info in items.itemInfo)
            {
                prefab.TryGetValue(info.itemType, out info.prefab);
            }

            GameObject arrow = arrowPrefab = Prefab("Arrow");
            Box(arrow, Vector3.zero, new Vector3(0.1f, 0.1f, 0.5f), true);
            Arrow a = arrow.AddComponent<Arrow>();
            a.speed = 30;
            a.damage = 2;

            mobs.mobInfo = new List<MobInfo>();
            foreach (MobType type in new[] { MobType.Kangaroo, MobType.Wolf, MobType.Snake, MobType.Сrocodile })
            {
                mobs.mobInfo.Add(new MobInfo { name = type.ToString(), mobType = type, prefab = MakeMob(Prefab(type.ToString()), type).gameObject });
            }
            mobs.birdPrefab = Prefab("Bird").AddComponent<Bird>();
            mobs.birdPrefab.anim = mobs.birdPrefab.gameObject.AddComponent<Animation>();
            mobs.mobInfo.Add(new MobInfo { name = "Bird", mobType = MobType.Bird, prefab = mobs.birdPrefab.gameObject });
            mobs.snake_materials = new Material[5];
            for (int i = 0; i < 5; i++)
            {
                mobs.snake_materials[i] = new Material();
                mobs.snake_materials[i].name = "snake" + i;
            }
            mobs.mobs_respawn_x0 = -40;
            mobs.mobs_respawn_x1 = -10;
            mobs.mobs_respawn_z0 = -40;
            mobs.mobs_respawn_z1 = 40;

            Pet wolf = PetPrefab(PetType.Wolf), kangaroo = PetPrefab(PetType.Kangaroo);
            pets.pets = new List<Pet> { wolf, kangaroo, wolf, kangaroo };
            pets.petCells = new List<PetCell>
            {
                new PetCell { petType = PetType.Wolf, icon = Spr("pet_wolf"), lname = new[] { "Wolf", "Волк" }, forFree = true },
                new PetCell { petType = PetType.Kangaroo, icon = Spr("pet_kangaroo"), lname = new[] { "Kangaroo", "Кенгуру" }, forFree = true },
                new PetCell { petType = PetType.n3, icon = Spr("pet_wolf_gold"), lname = new[] { "Golden wolf", "Золотой волк" }, forFree = false },
                new PetCell { petType = PetType.n4, icon = Spr("pet_kangaroo_gold"), lname = new[] { "Golden kangaroo", "Золотой кенгуру" }, forFree = false }
            };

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

        static ItemInfo Info(ItemType type, string en, string ru, ItemCategory category)
        {
            return new ItemInfo
            {
                name = en, lname = new[] { en, ru }, itemType = type, itemCategoty = category,
                description = new string[0], sprite = Spr(type.ToString())
            };
        }

        static T Resource<T>(GameObject go, ItemType type, int count) where T : Item
        {
            T item = go.AddComponent<T>();
            item.itemType = type;
            item.count = count;
            item.maxHp = 3;
            item.canReceiveDamage = true;
            return item;
        }

        static GameObject Rock(GameObject go)
        {
            go.layer = 9;
            go.tag = "Ore";
            Box(go, Vector3.zero, Vector3.one);
            Resource<Item>(go, ItemType.RES_ROCK, 2);
            return go;
        }

        /// <summary>
        /// An item lying about, taken with the action button.
        /// </summary>
        static GameObject Loot(GameObject go, ItemType type, int count)
        {
            go.layer = 9;
            Box(go, Vector3.zero, Vector3.one * 0.5f);
            Item item = go.AddComponent<Item>();
            item.itemType = type;
            item.count = count;
            item.maxHp = 1;
            item.canReceiveDamage = false;
            go.AddComponent<LootItem>();
            return go;
        }

        static GameObject Bed(GameObject go)
        {
            go.layer = 9;
            Box(go, Vector3.zero, Vector3.one);
            Item item = go.AddComponent<Item>();
            item.itemType = ItemType.BUILD_BED;
            item.count = 1;
            item.maxHp = 1;
            go.AddComponent<Bed>();
            return go;
        }

        static GameObject Boat(GameObject go)
        {
            go.layer = 9;
            Box(go, Vector3.zero, new Vector3(1.5f, 1, 3));
            Item item = go.AddComponent<Item>();
            item.itemType = ItemType.OTHER_BOAT;
            item.count = 1;
            item.maxHp = 1;
            go.AddComponent<Boat>();
            go.AddComponent<Rigidbody>().isKinematic = true;
            return go;
        }

        /// <summary>
        /// A placed build: a one-unit block on the builds layer that a tool breaks back into its item.
        /// </summary>
        static GameObject MakeBuild(GameObject go, ItemType type, string tag = "Build")
        {
            go.layer = 10;
            go.tag = tag;
            Box(go, Vector3.zero, Vector3.one);
            if (type == ItemType.BUILD_CHEST)
            {
                go.AddComponent<Chest>().maxHp = 2;
                return go;
            }
            if (type == ItemType.BUILD_GARDEN)
            {
                GardenBed bed = go.AddComponent<GardenBed>();
                bed.hp = 2;
                bed.sprite = Spr("garden");
                return go;
            }
            Item item = go.AddComponent<Item>();
            item.itemType = type;
            item.count = 1;
            item.maxHp = 2;
            item.canReceiveDamage = true;
            if (type == ItemType.BUILD_WALL_D_WOOD)
            {
                GameObject door = Obj("Door", go.transform, new Vector3(0, 0.5f, 0), 12);
                Box(door, Vector3.zero, new Vector3(3, 2, 3), true);
                door.AddComponent<Door>().rotateObj = Obj("Leaf", door.transform, Vector3.zero).transform;
            }
            if (Stations.TryGetValue(type, out RecipeDemand demand))
            {
                GameObject area = Obj("Area", go.transform, new Vector3(0, 0.5f, 0), 12);
                Box(area, Vector3.zero, new Vector3(6, 2, 6), true);
                area.AddComponent<CraftStation>().recipeDemand = demand;
            }
            return go;
        }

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
        /// A mob: its senses are a thin trigger slab at the player's height, its body a "Hit" child.
        /// </summary>
        static T Mob<T>(GameObject go, MobType type, string en, string ru) where T : Mobs
        {
            go.layer = 12;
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
            mob.maxHp = 3;
            mob.walkSped = 2;
            mob.runSpeed = 5;
            mob.damage = 10;
            mob.groundMob = true;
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
