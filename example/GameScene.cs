/*
 * Builds the whole Game scene in code each time the engine host loads "Game", and holds no game
 * logic. Build runs in a fixed order: it clears the button and slider tables, creates the manager
 * objects, the prefabs, the player and the world objects, then the UI. The managers are kept in
 * static fields so that later steps can reach them. MakePlayer stores the weapon manager that
 * Weapon<T> appends to, and World adds trees to the resource manager created earlier. Program
 * drives the scene through the Buttons and Sliders tables filled here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using static Survival.ItemType;

namespace Survival.Example
{
    /// <summary>
    /// The Game scene, built in code as the engine's scene file would hold it: objects, components,
    /// field values, prefabs and button wiring. No game logic lives here.
    /// </summary>
    public static partial class GameScene
    {
        // Layout (units). Ground and water tops are at SurfaceY; water covers x from WaterX on.
        public const float SurfaceY = 15;
        /// <summary>
        /// Ground spans x from -100 to 30 and water from 30 to 100, so both meet exactly at WaterX.
        /// </summary>
        public const float WaterX = 30;
        /// <summary>
        /// The start is one unit above SurfaceY, which is half the controller height of 2 set in
        /// MakePlayer.
        /// </summary>
        public static readonly Vector3 PlayerStart = new Vector3(0, 16, 0);
        public static readonly Vector3[] TreePositions =
        {
            new Vector3(0, 17, 2), new Vector3(-10, 17, 10), new Vector3(12, 17, -12), new Vector3(-12, 17, -14)
        };
        /// <summary>
        /// BoatPos lies at x 34, just past WaterX, so the boat starts over the water.
        /// </summary>
        public static readonly Vector3 RockPos = new Vector3(-4, 15.5f, 2);
        public static readonly Vector3 BananaPos = new Vector3(3, 15.25f, 3);
        public static readonly Vector3 MapPos = new Vector3(5, 15.25f, 3);
        public static readonly Vector3 BedPos = new Vector3(-3, 15.5f, -3);
        public static readonly Vector3 BoatPos = new Vector3(34, 15.5f, 0);
        public static readonly Vector3 WorkbenchPos = new Vector3(-6, 15.5f, -6);
        public static readonly Vector3 TrackerPos = new Vector3(20, 15, 20);
        /// <summary>
        /// The crocodile spawns at x 60, inside the water span of 30 to 100, and the other mobs
        /// spawn on ground.
        /// </summary>
        public static readonly (MobType type, Vector3 pos)[] MobSpawns =
        {
            (MobType.Wolf, new Vector3(-30, 15, 30)), (MobType.Snake, new Vector3(-30, 15, -30)),
            (MobType.Kangaroo, new Vector3(-15, 15, 40)), (MobType.Сrocodile, new Vector3(60, 15, 0))
        };

        /// <summary>
        /// Every button by object name (handler name, argument after a space); refilled at each build.
        /// A screen holds its own buttons of the names that use and leave it, so a name can have several.
        /// </summary>
        public static Dictionary<string, List<Button>> Buttons = new Dictionary<string, List<Button>>();

        /// <summary>
        /// Every slider by object name (its handler's name); refilled at each build.
        /// </summary>
        public static Dictionary<string, Slider> Sliders = new Dictionary<string, Slider>();

        /// <summary>
        /// These manager references are set by Managers and MakePlayer and reused by the later
        /// build steps; each Build overwrites them.
        /// </summary>
        static GameManager game;
        static GUIManager gui;
        static NotificationManager notes;
        static ItemManager items;
        static WeaponManager weapons;
        static Torch torch;
        static ResourceManager resources;
        static MobManager mobs;
        static PetManager pets;
        static AirplaneManager air;

        /// <summary>
        /// Program calls this before SceneManager.LoadScene("Game") so that the host knows which
        /// builder to run for that name.
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene("Game", Build);
        }

        public static void Build()
        {
            // The tables are static and outlive a build, so without clearing, buttons from an
            // earlier load would stay in the lists and could take a press.
            Buttons.Clear();
            Sliders.Clear();
            // This must come first because MakePlayer, World and the UI read the manager fields it
            // sets, such as resources in World.
            Managers();
            // Prefabs must exist before MakePlayer, which copies arrowPrefab into the bow.
            Prefabs();
            game.player = MakePlayer();
            World();
            MakeUI();
        }

        #region Helpers
        /// <summary>
        /// A plain object in the scene (parent null) or under a parent, at a local position.
        /// </summary>
        static GameObject Obj(string name, Transform parent, Vector3 localPos, int layer = 0, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                // The object is parented before its position is set, so localPos is relative to
                // the parent, or to the world when parent is null.
                go.transform.SetParent(parent);
            }
            go.transform.localPosition = localPos;
            go.layer = layer;
            if (tag != null)
            {
                go.tag = tag;
            }
            return go;
        }

        /// <summary>
        /// A prefab root: outside the scene, as are the objects parented under it.
        /// </summary>
        static GameObject Prefab(string name, int layer = 0)
        {
            // The prefab root is left out of the scene, and children parented to it through Obj
            // stay out too.
            GameObject go = EngineHost.MakePrefab(name);
            go.layer = layer;
            return go;
        }

        static Collider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
        {
            // The collider is a box in the object's local space, and a trigger collider reports
            // overlaps instead of blocking.
            Collider box = go.AddComponent<Collider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        static T Manager<T>() where T : Component
        {
            // Each call makes a new object named after the type, so Manager<GameManager>() yields
            // an object called "GameManager".
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        static Sprite Spr(string name)
        {
            // The sprite carries only a name; Program.Show prints that name for task reward icons.
            return new Sprite { name = name };
        }
        #endregion

        #region Managers
        static void Managers()
        {
            game = Manager<GameManager>();
            gui = Manager<GUIManager>();
            notes = Manager<NotificationManager>();
            Inventory inventory = Manager<Inventory>();
            // The inventory is capped at 28 cells, and the StartInventory entries fill its first
            // cells in their listed order.
            inventory.maxSize = 28;
            foreach (var (type, count) in StartInventory)
            {
                inventory.items.Add(new InventoryCell(type, count));
            }
            items = Manager<ItemManager>();
            items.itemInfo = new List<ItemInfo>();
            CraftManager craft = Manager<CraftManager>();
            craft.recipes = Recipes();
            TaskManager tasks = Manager<TaskManager>();
            // Task objects are parented under the task manager, and the same holds for shop packs
            // below.
            tasks.taskList = Tasks(tasks.transform);
            ShopManager shop = Manager<ShopManager>();
            shop.merches = Packs(shop.transform, Merches);
            shop.starterPacks = Packs(shop.transform, StarterPacks);
            pets = Manager<PetManager>();
            mobs = Manager<MobManager>();
            air = Manager<AirplaneManager>();
            air.period = 120;
            air.height = 40;
            air.loadType = Rewards(Loads);

            WorldManager world = Manager<WorldManager>();
            // The clock starts on day 1 at 08:00, and minuteTime sets how the world advances the
            // minute.
            world.time = new WorldTime { day = 1, hour = 8, minute = 0 };
            world.minuteTime = 1;
            world.weather = new Weather();
            // The dust particle object belongs to the weather and starts inactive; Show reports ",
            // dust" only while it is active.
            GameObject dust = Obj("Dust", world.transform, Vector3.zero);
            world.weather.dustSpec.particle = dust.AddComponent<ParticleSystem>();
            dust.SetActive(false);
            // The sun is a Light placed 100 units up, and Show prints its intensity and shadow
            // strength.
            world.sun = Obj("Sun", world.transform, new Vector3(0, 100, 0)).AddComponent<Light>();

            LocalizationManager loc = Manager<LocalizationManager>();
            loc.language = ELang.English;
            loc.lang_count = 2;
            AdsManager ads = Manager<AdsManager>();
            ads.key = "test-key";
            ads.adsInterval = 180;
            Manager<Analytics>();
            resources = Manager<ResourceManager>();
        }
        #endregion

        #region Player
        static Player MakePlayer()
        {
            // The player is on layer 8 with tag "Player", and the camera below uses the same
            // layer.
            GameObject go = Obj("Player", null, PlayerStart, 8, "Player");
            // The controller is 0.6 wide and deep and 2 tall.
            go.AddComponent<CharacterController>().size = new Vector3(0.6f, 2, 0.6f);
            go.AddComponent<FirstPersonController>();
            Player player = go.AddComponent<Player>();
            // Each sound gets its own AudioSource, so one sound can play without cutting off
            // another.
            player.aud_receiveDamage0 = go.AddComponent<AudioSource>();
            player.aud_receiveDamage1 = go.AddComponent<AudioSource>();
            player.aud_pickUp = go.AddComponent<AudioSource>();
            player.aud_swimming = go.AddComponent<AudioSource>();
            // The weapon manager must be assigned before any Weapon<T> call, because Weapon<T>
            // appends to weapons.go_weap.
            weapons = go.AddComponent<WeaponManager>();
            weapons.aud_build = go.AddComponent<AudioSource>();
            weapons.aud_hit = go.AddComponent<AudioSource>();
            weapons.aud_miss = go.AddComponent<AudioSource>();

            // The "MainCamera" tag is what lets Camera.main find this camera, and Program's turn
            // command pitches it through that lookup.
            GameObject cam = Obj("Camera", go.transform, new Vector3(0, 0.6f, 0), 8, "MainCamera");
            cam.AddComponent<Camera>();
            cam.AddComponent<CameraCullDistance>();
            weapons.anim = cam.AddComponent<Animator>();
            Transform c = cam.transform;

            // Damage to mobs, wood, ore, builds; cooldown; wears out.
            Weapon<Hand>(c, TOOL_HAND, "hand", 1, 0.25f, 0.25f, 0.5f, 0.5f, false);
            // The arguments after the animation name are damage to mobs, wood, ore and builds,
            // then cooldown and destructible. The stone axe, for example, does 2 to mobs, 1 to
            // wood and 0.25 to ore, and has a 0.5 cooldown.
            Weapon<Tool>(c, TOOL_AXE_STONE, "axe", 2, 1, 0.25f, 1, 0.5f, true);
            Weapon<Tool>(c, TOOL_PICK_WOOD, "pick", 1, 0.25f, 1, 1, 0.5f, true);
            Weapon<Tool>(c, TOOL_SPEAR_WOOD, "spear", 3, 0.25f, 0.25f, 0.5f, 0.5f, true);
            Weapon<Hummer>(c, TOOL_HUMMER, "hammer", 0.5f, 0, 0, 1, 0.6f, false);
            Bow bow = Weapon<Bow>(c, TOOL_BOW, "bow", 0, 0, 0, 0, 1, true);
            // The bow and the weapon manager hold the same HeldArrow object, not two copies.
            bow.arrow = weapons.arrow = Obj("HeldArrow", bow.transform, Vector3.zero);
            bow.arrowPrefab = arrowPrefab;
            // Arrows are spawned from this point, offset left, up and forward of the bow.
            bow.SpawnPoint = Obj("SpawnPoint", bow.transform, new Vector3(-0.3f, 0.3f, 0.5f)).transform;
            // The rod's cooldown covers one cast, the fishing bar and the catch (2 s each).
            Weapon<Fishing>(c, TOOL_ROD, "rod", 0.5f, 0, 0, 0, 6.5f, true);
            // The torch reference is kept in a static field, and its extra AudioSource goes on the
            // torch's own object.
            torch = Weapon<Torch>(c, TOOL_TORCH, "torch", 1, 0.25f, 0.25f, 0.5f, 0.5f, true);
            torch.aud_torch = torch.gameObject.AddComponent<AudioSource>();
            return player;
        }

        static T Weapon<T>(Transform cam, ItemType type, string anim, float mobs, float wood, float ore, float builds, float cd, bool destructible) where T : Weapons
        {
            // Every weapon hangs under the camera at the same offset and is named after its item
            // type.
            GameObject go = Obj(type.ToString(), cam, new Vector3(0.3f, -0.3f, 0));
            T w = go.AddComponent<T>();
            w.itemType = type;
            // The weapon's mesh is its own object, so showing or hiding the mesh toggles the whole
            // weapon.
            w.mesh = go;
            w.s_anim_equip = anim;
            w.damage_to_mobs = mobs;
            w.damage_to_wood = wood;
            w.damage_to_ore = ore;
            w.damage_to_builds = builds;
            w.cd_time = cd;
            w.destructible = destructible;
            // Weapons are appended in call order, which makes the go_weap order follow the calls
            // in MakePlayer.
            weapons.go_weap.Add(go);
            return w;
        }
        #endregion

        #region World
        static void World()
        {
            // The ground box is centred at SurfaceY - 5 with a height of 10, so its top is at 15.
            // It is centred at x -35 with a width of 130, so it spans x -100 to 30.
            Box(Obj("Ground", null, new Vector3(-35, SurfaceY - 5, 0), 10, "Ground"), Vector3.zero, new Vector3(130, 10, 200));
            // The water is tagged "water" on layer 4; centred at x 65 with a width of 70, it spans
            // x 30 to 100 with its top also at SurfaceY.
            Box(Obj("Water", null, new Vector3(65, SurfaceY - 5, 0), 4, "water"), Vector3.zero, new Vector3(70, 10, 200));

            foreach (Vector3 p in TreePositions)
            {
                Tree tree = AddItem<Tree>(Obj("Tree", null, p, 0, "Wood"), 9, 1, RES_WOOD, 3, 3, true);
                // Each tree's collider is set to 1 by 4 by 1. With the tree centred at y 17, this
                // reaches down to SurfaceY if the box is centred.
                tree.GetComponent<Collider>().size = new Vector3(1, 4, 1);
                // Trees are registered with the resource manager created in Managers, so World
                // must run after it.
                resources.trees.Add(tree);
            }
            Rock(Obj("Rock", null, RockPos));
            Loot(Obj("Banana", null, BananaPos), FOOD_BANANA, 1);
            Loot(Obj("Map", null, MapPos), OTHER_MAP, 1);
            Bed(Obj("Bed", null, BedPos));
            Boat(Obj("Boat", null, BoatPos));
            MakeBuild(Obj("Workbench", null, WorkbenchPos), BUILD_WORKBENCH);

            Tracker tracker = Obj("Tracker", null, TrackerPos).AddComponent<Tracker>();
            tracker.color = Color.red;
            tracker.sprite = Spr("tracker");

            foreach (var (type, pos) in MobSpawns)
            {
                // Each mob object is named after its MobType.
                MakeMob(Obj(type.ToString(), null, pos), type);
            }
        }
        #endregion
    }
}
