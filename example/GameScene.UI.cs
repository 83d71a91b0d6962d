/*
 * Builds the scene's whole UI in code as bare GameObjects and wires each GUIManager and
 * NotificationManager field to a new Image, Text, RectTransform or Button. MakeUI sets uiRoot
 * first, because Screen parents every canvas under it. It then builds the HUD, notifications,
 * menus, inventory and chest, craft and shop screens. Buttons are named after the handler they
 * call and recorded in Buttons under that name, and the HP slider in Sliders. Translated texts
 * hold English at index 0 and Russian at index 1, matching the SetLanguage 0 and 1 buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Example
{
    /// <summary>
    /// The screens: a blank element for every UI field of GUIManager and NotificationManager, and a
    /// named button for every handler a player can press.
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>
        /// Parent of every screen. It is null until MakeUI sets it, and since Go skips parenting on
        /// null, a Screen built earlier would sit at scene root.
        /// </summary>
        static Transform uiRoot;

        #region UI helpers
        /// <summary>
        /// Creates the object with a RectTransform from the start; a null parent leaves it at scene
        /// root. The active state is set after parenting.
        /// </summary>
        static GameObject Go(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent);
            }
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// The same as Go, returning the RectTransform created by the constructor.
        /// </summary>
        static RectTransform Rect(string name, Transform parent, bool active = true)
        {
            return Go(name, parent, active).GetComponent<RectTransform>();
        }

        /// <summary>
        /// Passing false hides the whole object, children included.
        /// </summary>
        static Image Img(string name, Transform parent, bool active = true)
        {
            return Go(name, parent, active).AddComponent<Image>();
        }

        /// <summary>
        /// Unlike Img, the flag here only toggles the Text component. The object stays active, so
        /// its children and other components still run. The text starts empty.
        /// </summary>
        static Text Txt(string name, Transform parent, bool enabled = true)
        {
            Text text = Go(name, parent).AddComponent<Text>();
            text.text = "";
            text.enabled = enabled;
            return text;
        }

        /// <summary>
        /// A text that follows the language: English first, Russian second.
        /// </summary>
        static Text Tr(Text text, string en, string ru)
        {
            // Index 0 is English and 1 is Russian; the shown text starts in English.
            text.gameObject.AddComponent<Translation>().translations = new List<string> { en, ru };
            text.text = en;
            return text;
        }

        /// <summary>
        /// A button on an object named after its handler, with its image on the same object.
        /// </summary>
        static Button Btn(string name, Transform parent, System.Action click, bool active = true)
        {
            Image image = Img(name, parent, active);
            Button button = image.gameObject.AddComponent<Button>();
            button.image = image;
            // The lambda calls click only when the button is pressed.
            button.onClick.AddListener(() => click());
            // Several buttons share a name, such as Pause on the HUD and the pause screen, or
            // Restart on the pause and lose screens. Each name therefore keeps a list in creation
            // order.
            if (!Buttons.ContainsKey(name))
            {
                Buttons[name] = new List<Button>();
            }
            Buttons[name].Add(button);
            return button;
        }

        /// <summary>
        /// A screen's action button: it carries a TweenUI, and its click also plays the press shake.
        /// </summary>
        static Button Shaking(Button button)
        {
            // This is added after Btn's listener, so the handler runs before the shake.
            button.onClick.AddListener(button.gameObject.AddComponent<TweenUI>().ClickShake);
            return button;
        }

        /// <summary>
        /// Cells, each holding an icon, a selection accent (hidden) and a count. The button, named
        /// NAME 0.., sits on the icon, which the code hides on an empty cell.
        /// </summary>
        static GameObject[] Cells(string name, int count, Transform parent, System.Action<int> click, out Image[] icons, out Image[] accents, out Text[] counts)
        {
            // Each lambda receives its own i from Many, so cell 3's button calls click(3). Names
            // run from "NAME 0" to "NAME count-1". The parts are built in four passes, so each
            // cell's children are icon, accent and count, in that order.
            GameObject[] cells = Many(count, i => Go("Cell " + i, parent));
            icons = Many(count, i => Btn(name + " " + i, cells[i].transform, () => click(i)).image);
            accents = Many(count, i => Img("Accent", cells[i].transform, false));
            counts = Many(count, i => Txt("Count", cells[i].transform));
            return cells;
        }

        /// <summary>
        /// Calls make for 0 to count-1 in order and stores each result at its index. A count of 0
        /// gives an empty array, and a negative count throws when the array is created.
        /// </summary>
        static T[] Many<T>(int count, System.Func<int, T> make)
        {
            T[] array = new T[count];
            for (int i = 0; i < count; i++)
            {
                array[i] = make(i);
            }
            return array;
        }

        /// <summary>
        /// A canvas (off unless said) with a tweened panel and a translated title; returns the panel.
        /// </summary>
        static Transform Screen(string name, string en, string ru, out Canvas canvas, bool on = false)
        {
            // Each screen's root goes under uiRoot and holds the Canvas; the Panel child under it
            // carries the TweenUI.
            GameObject go = Go(name, uiRoot);
            canvas = go.AddComponent<Canvas>();
            canvas.enabled = on;
            Transform panel = Go("Panel", go.transform).transform;
            panel.gameObject.AddComponent<TweenUI>();
            // Screens given a null en (the HUD and the sleep screen) get no title.
            if (en != null)
            {
                Tr(Txt("Title", panel), en, ru);
            }
            return panel;
        }

        /// <summary>
        /// Wraps the TweenUI that Screen put on the panel in a one-element array. A transform
        /// without a TweenUI would give an array holding null.
        /// </summary>
        static TweenUI[] Tweens(Transform panel)
        {
            return new[] { panel.GetComponent<TweenUI>() };
        }

        /// <summary>
        /// Names run from name0 to name(count-1): Sprites("action", 3) asks for action0, action1
        /// and action2.
        /// </summary>
        static Sprite[] Sprites(string name, int count)
        {
            return Many(count, i => Spr(name + i));
        }
        #endregion

        /// <summary>
        /// Order matters: uiRoot must be set before any Screen, and Hud must run before anything
        /// reads g.game_canvas. The two audio clips are created empty.
        /// </summary>
        static void MakeUI()
        {
            GUIManager g = gui;
            uiRoot = Go("UI", null).transform;
            g.auSource = g.gameObject.AddComponent<AudioSource>();
            g.auClip_button = new AudioClip();
            g.auClip_craft = new AudioClip();
            // C# evaluates arguments left to right, so Hud(g) assigns g.game_canvas before
            // g.game_canvas.transform is read. Notification widgets go on the HUD panel, and
            // GameCanvas is the canvas root.
            Notifications(notes, Hud(g), g.game_canvas.transform);
            Menus(g);
            InventoryScreens(g);
            CraftScreen(g);
            ShopScreens(g);
        }

        /// <summary>
        /// This is the only screen created with its canvas enabled. Widgets passed false start
        /// hidden.
        /// </summary>
        static Transform Hud(GUIManager g)
        {
            Transform hud = Screen("game_canvas", null, null, out g.game_canvas, true);
            g.game_hp_bar = Img("game_hp_bar", hud);
            g.game_food_bar = Img("game_food_bar", hud);
            g.game_exp_bar = Img("game_exp_bar", hud);
            g.game_exp_t_0 = Txt("game_exp_t_0", hud);
            g.game_exp_t_1 = Txt("game_exp_t_1", hud);
            g.game_exp_t_2 = Txt("game_exp_t_2", hud);
            g.attack_image = Img("attack_image", hud);
            g.b_build_exit = Btn("SetGameMode", hud, g.SetGameMode, false);
            g.b_rotate = Go("b_rotate", hud, false);
            g.t_block_count = Txt("t_block_count", hud, false);
            g.t_time = Txt("t_time", hud);
            g.t_day = Txt("t_day", hud);
            g.fishing_bg = Img("fishing_bg", hud, false);
            // The fill is a child of its background, so hiding the background hides the fill too;
            // the tool hp bar below pairs the same way.
            g.fishing_fill = Img("fishing_fill", g.fishing_bg.transform);
            // Each reward list holds one button: index 0 goes to hp_rewards and index 1 to
            // sat_rewards.
            g.hp_rewards = new List<GameObject> { Btn("RewardStats 0", hud, () => g.RewardStats(0), false).gameObject };
            g.sat_rewards = new List<GameObject> { Btn("RewardStats 1", hud, () => g.RewardStats(1), false).gameObject };
            g.tool_hp_bg = Img("tool_hp_bg", hud, false);
            g.tool_hp_feel = Img("tool_hp_feel", g.tool_hp_bg.transform);
            g.map_button = Btn("B_Map_Canv", hud, g.B_Map_Canv, false);
            g.aim = Img("aim", hud, false);
            g.dmgImage = Img("dmgImage", hud, false);
            // ToPlace is called on torch, not on g.
            g.b_toPlace = Btn("ToPlace", hud, torch.ToPlace, false);
            g.taskNotification = Img("taskNotification", hud, false);
            Tr(Txt("Text", g.taskNotification.transform), "Task complete!", "Задание выполнено!");
            Img("Star", g.taskNotification.transform).gameObject.AddComponent<Shake>();

            Btn("B_Inventory", hud, g.B_Inventory);
            Btn("B_Craft_Canv", hud, g.B_Craft_Canv);
            Btn("ShopCanvas", hud, g.ShopCanvas);
            Btn("StarterPacksCanvas", hud, g.StarterPacksCanvas);
            Btn("TaskCanvas", hud, g.TaskCanvas);
            Btn("PetShopCanvas", hud, g.PetShopCanvas);
            Btn("Pause", hud, g.Pause);
            Btn("Sleep", hud, g.Sleep);
            Btn("AdsCanvas ads", hud, () => g.AdsCanvas("ads"));

            // Test controls.
            g.sliderhp = Go("SliderHp", hud).AddComponent<Slider>();
            // The listener ignores the new value and calls SliderHp with no argument. The slider
            // is also registered in Sliders under its object name.
            g.sliderhp.onValueChanged.AddListener(value => g.SliderHp());
            Sliders["SliderHp"] = g.sliderhp;
            Btn("SetLanguage 0", hud, () => g.SetLanguage(0));
            Btn("SetLanguage 1", hud, () => g.SetLanguage(1));
            Btn("SetSunny", hud, g.SetSunny);
            Btn("SetFog", hud, g.SetFog);
            Btn("SetDust", hud, g.SetDust);
            return hud;
        }

        /// <summary>
        /// The description text, target bar and icon are children of the hidden im_desc, and the
        /// ItemDoAction button sits inside the hidden b_item_action_bg.
        /// </summary>
        static void Notifications(NotificationManager n, Transform hud, Transform canvas)
        {
            n.GameCanvas = canvas;
            n.rect_first_pos = Rect("rect_first_pos", hud);
            n.xp_first_pos = Rect("xp_first_pos", hud);
            n.current_xp_text = Txt("current_xp_text", hud);
            n.im_desc = Img("im_desc", hud, false);
            n.t_desc = Txt("t_desc", n.im_desc.transform);
            n.TargetHpBar = Img("TargetHpBar", n.im_desc.transform);
            n.TargetIcon = Img("TargetIcon", n.im_desc.transform);
            n.b_item_action_bg = Go("b_item_action_bg", hud, false);
            n.b_item_action = Btn("ItemDoAction", n.b_item_action_bg.transform, n.ItemDoAction);
            // The sprites action0 to action2.
            n.interactingItemSprites = new List<Sprite>(Sprites("action", 3));

            // Two prefabs: a Notification with Image and Text children, and an XpNotification
            // whose Text is added before the XpNotification component on the same object.
            GameObject note = Prefab("Notification");
            n.not_prefab = note.AddComponent<Notification>();
            n.not_prefab.image = Img("Image", note.transform);
            n.not_prefab.text = Txt("Text", note.transform);
            GameObject xp = Prefab("XpNotification");
            xp.AddComponent<Text>();
            n.xpnot_prefab = xp.AddComponent<XpNotification>();
        }

        static void Menus(GUIManager g)
        {
            Transform pause = Screen("pause_canvas", "Pause", "Пауза", out g.pause_canvas);
            g.pause_disabling = Img("pause_disabling", pause, false);
            g.t_saving = Tr(Txt("t_saving", pause, false), "Saving...", "Сохранение...");
            g.t_saved = Tr(Txt("t_saved", pause, false), "Saved", "Сохранено");
            g.t_save_percent = Txt("t_save_percent", pause, false);
            Btn("Save", pause, g.Save);
            Btn("Restart", pause, g.Restart);
            Btn("MainMenu", pause, g.MainMenu);
            Btn("Pause", pause, g.Pause);
            g.tweens_pause = Tweens(pause);

            Transform lose = Screen("lose_canvas", "You died", "Вы погибли", out g.lose_canvas);
            Tr(Txt("DaysLabel", lose), "Days survived", "Дней прожито");
            g.daysSurvive_text = Txt("daysSurvive_text", lose);
            Btn("RewardContinue", lose, g.RewardContinue);
            Btn("Restart", lose, g.Restart);
            Btn("MainMenu", lose, g.MainMenu);
            g.tweens_lose = Tweens(lose);

            // The loading screen holds only its title.
            Screen("loading_canvas", "Loading...", "Загрузка...", out g.loading_canvas);

            Transform tutorial = Screen("tutorial_canvas", "Tutorial", "Обучение", out g.tutorial_canvas);
            // One row per page, with column 0 in English and column 1 in Russian; the page count
            // of 3 below matches the row count.
            string[,] pages =
            {
                { "Move with the left stick", "Двигайтесь левым джойстиком" },
                { "Hold attack to chop trees and break rocks", "Держите атаку, чтобы рубить деревья и бить камни" },
                { "Craft tools and build a shelter", "Создавайте инструменты и стройте убежище" }
            };
            // Pages start hidden. Each gets a CanvasTween whose list holds its hint's TweenUI.
            g.tutorials = new List<GameObject>(Many(3, i => Go("Page " + i, tutorial, false)));
            for (int i = 0; i < 3; i++)
            {
                TweenUI hint = Tr(Txt("Hint", g.tutorials[i].transform), pages[i, 0], pages[i, 1]).gameObject.AddComponent<TweenUI>();
                g.tutorials[i].AddComponent<CanvasTween>().tween_list = new List<TweenUI> { hint };
            }
            Btn("NextTutorial", tutorial, g.NextTutorial);
            Btn("SkipTutorial", tutorial, g.SkipTutorial);

            Transform sleep = Screen("sleep_canvas", null, null, out g.sleep_canvas);
            g.i_sl_bg = Img("i_sl_bg", sleep);
            g.i_sl_bar_bg = Img("i_sl_bar_bg", sleep);
            g.i_sl_bar = Img("i_sl_bar", g.i_sl_bar_bg.transform);
            g.t_sl_timer = Txt("t_sl_timer", sleep);
            g.t_sl_text = Tr(Txt("t_sl_text", sleep), "Sleeping...", "Сон...");

            Transform map = Screen("map_canvas", "Map", "Карта", out g.map_canvas);
            g.i_map = Img("i_map", map);
            g.i_player = Img("i_player", g.i_map.transform);
            // The tracker is parented to a separate Markers prefab, not to the map panel.
            g.i_tracker = Img("i_tracker", Prefab("Markers").transform);
            Btn("B_Map_Canv", map, g.B_Map_Canv);
            g.tweens_map = Tweens(map);

            Transform ads = Screen("adsCanvas", "Ads", "Реклама", out g.adsCanvas);
            g.adsText = Txt("adsText", ads);
            g.adTimeText = Txt("adTimeText", ads);
            g.rewardTimeText = Txt("rewardTimeText", ads);
            Btn("AdsCanvas ads", ads, () => g.AdsCanvas("ads"));

            Transform tasks = Screen("task_canvas", "Tasks", "Задания", out g.task_canvas);
            // Two tab buttons, daily (true) and regular (false), keep their images in g next to
            // the active and inactive tab sprites.
            g.b_daily_im = Btn("TaskDaily True", tasks, () => g.TaskDaily(true)).image;
            g.b_ndaily_im = Btn("TaskDaily False", tasks, () => g.TaskDaily(false)).image;
            g.b_active = Spr("tab_active");
            g.b_disactive = Spr("tab_inactive");
            g.task_complete_sprite = Spr("task_complete");
            g.task_notcomplete_sprite = Spr("task_not_complete");
            g.task_content = Rect("task_content", tasks);
            g.task_content_anchor = Rect("task_content_anchor", g.task_content);
            g.current_tasks = new List<TaskPanel>();
            Btn("TaskCanvas", tasks, g.TaskCanvas);
            g.tweens_tasks = Tweens(tasks);

            // The task row prefab has a description, three reward images each with a text child,
            // and a completion image.
            GameObject panel = Prefab("TaskPanel");
            TaskPanel p = g.taskPanel_prefab = panel.AddComponent<TaskPanel>();
            p.description = Txt("description", panel.transform);
            p.rewardImage = Many(3, i => Img("rewardImage " + i, panel.transform));
            p.rewardText = Many(3, i => Txt("rewardText", p.rewardImage[i].transform));
            p.isCompleImage = Img("isCompleImage", panel.transform);
        }

        static void InventoryScreens(GUIManager g)
        {
            Transform inv = Screen("inv_canvas", "Inventory", "Инвентарь", out g.inv_canvas);
            g.inv_scroll_content = Rect("inv_scroll_content", inv);
            // 28 inventory cells named "B_cell 0" to "B_cell 27", each reporting its index to
            // B_cell.
            Cells("B_cell", 28, g.inv_scroll_content, g.B_cell, out g.inv_icons, out g.inv_accent, out g.inv_count);
            g.inv_hp_bar = Img("inv_hp_bar", inv);
            g.inv_food_bar = Img("inv_food_bar", inv);
            g.inv_exp_bar = Img("inv_exp_bar", inv);
            g.inv_exp_t_0 = Txt("inv_exp_t_0", inv);
            g.inv_exp_t_1 = Txt("inv_exp_t_1", inv);
            g.inv_exp_t_2 = Txt("inv_exp_t_2", inv);
            // Use and delete carry the press shake; SetHand and the close button don't.
            g.use_button = Shaking(Btn("B_use", inv, g.B_use));
            g.use_active = Spr("use_active");
            g.use_desactive = Spr("use_inactive");
            Shaking(Btn("B_delete", inv, g.B_delete));
            Btn("SetHand", inv, g.SetHand);
            Btn("B_Inventory", inv, g.B_Inventory);
            g.tweens_inventory = Tweens(inv);

            Transform chest = Screen("chest_canvas", "Chest", "Сундук", out g.chest_canvas);
            g.chest_content = Rect("chest_content", chest);
            // The chest screen shows 9 ChestCell cells and a second set of 28 inventory cells,
            // named ChestInvCell, both under chest_content.
            Cells("ChestCell", 9, g.chest_content, g.ChestCell, out g.chest_icons, out g.chest_accent, out g.chest_count);
            Cells("ChestInvCell", 28, g.chest_content, g.ChestInvCell, out g.chest_inv_icons, out g.chest_inv_accent, out g.chest_inv_count);
            g.chest_button = Btn("ChestMove", chest, g.ChestMove);
            g.chest_b_right = Spr("chest_right");
            g.chest_b_left = Spr("chest_left");
            Btn("ChestCanvasOff", chest, g.ChestCanvasOff);
        }

        static void CraftScreen(GUIManager g)
        {
            Transform crf = Screen("crf_canvas", "Craft", "Крафт", out g.crf_canvas);
            // Four category tabs, "B_Refresh_Craft 0" to "3", each passing its index.
            g.crf_categories = Many(4, i => Btn("B_Refresh_Craft " + i, crf, () => g.B_Refresh_Craft(i)).image);
            g.crf_cat_sprite = Sprites("craft_tab", 2);
            g.scroll_view = Go("scroll_view", crf).AddComponent<ScrollRect>();
            g.crf_scroll_content = Rect("crf_scroll_content", g.scroll_view.transform);
            g.crf_cells = Cells("Craft_Cell", 32, g.crf_scroll_content, g.Craft_Cell, out g.crf_icons, out g.crf_accent, out g.crf_inv_count);
            g.craftItemImage = Img("craftItemImage", crf);
            g.craftItemText = Txt("craftItemText", crf);
            // Centred layouts for one, two or three ingredient cells spaced 80 apart: two cells at
            // -40 and 40, three at -80, 0 and 80.
            g.respos1 = Vector3.zero;
            g.respos2 = new[] { new Vector3(-40, 0, 0), new Vector3(40, 0, 0) };
            g.respos3 = new[] { new Vector3(-80, 0, 0), Vector3.zero, new Vector3(80, 0, 0) };
            // Three hidden resource cells, each with an image and a text child.
            g.resourceCell = Many(3, i => Rect("resourceCell " + i, crf, false));
            g.resourceImage = Many(3, i => Img("resourceImage", g.resourceCell[i]));
            g.resourceText = Many(3, i => Txt("resourceText", g.resourceCell[i]));
            g.b_craft_item = Shaking(Btn("CraftItem", crf, g.CraftItem));
            g.t_craft_item = Tr(Txt("t_craft_item", g.b_craft_item.transform), "Craft", "Создать");
            g.s_craft_item = Sprites("craft_button", 3);
            g.i_crf_ray_target = Img("i_crf_ray_target", crf, false);
            g.i_crf_bar_bg = Img("i_crf_bar_bg", crf, false);
            g.i_crf_bar = Img("i_crf_bar", g.i_crf_bar_bg.transform);
            g.t_crf_bar_percent = Txt("t_crf_bar_percent", g.i_crf_bar_bg.transform);
            // The station and full-inventory warnings start hidden.
            g.t_crf_bench = Tr(Txt("t_crf_bench", crf, false), "Needs a workbench nearby", "Нужен верстак рядом");
            g.t_crf_fire = Tr(Txt("t_crf_fire", crf, false), "Needs a bonfire nearby", "Нужен костёр рядом");
            g.t_crf_stove = Tr(Txt("t_crf_stove", crf, false), "Needs a stove nearby", "Нужна печь рядом");
            g.t_crf_space_inv = Tr(Txt("t_crf_space_inv", crf, false), "Inventory is full", "Инвентарь полон");
            Btn("B_Craft_Canv", crf, g.B_Craft_Canv);
            g.tweens_craft = Tweens(crf);
        }

        static void ShopScreens(GUIManager g)
        {
            Transform shop = Screen("shop_canvas", "Shop", "Магазин", out g.shop_canvas);
            // Four shop slots, each with a count text and a shaking buy button that has its "Buy"
            // label as a child.
            g.shop_count = Many(4, i => Txt("shop_count " + i, shop));
            g.shop_buy = Many(4, i => Shaking(Btn("BuyInShop " + i, shop, () => g.BuyInShop(i))).image);
            g.shop_buy_text = Many(4, i => Tr(Txt("shop_buy_text", g.shop_buy[i].transform), "Buy", "Купить"));
            g.shop_buy_sprites = Sprites("shop_buy", 2);
            Btn("ShopCanvas", shop, g.ShopCanvas);
            g.tweens_shop = Tweens(shop);

            Transform starter = Screen("starterPack_canvas", "Starter packs", "Стартовые наборы", out g.starterPack_canvas);
            // Shaking returns the button, so each starter text becomes a child of its
            // "BuyStarterPack i" button.
            g.t_starter = Many(2, i => Txt("t_starter " + i, Shaking(Btn("BuyStarterPack " + i, starter, () => g.BuyStarterPack(i))).transform));
            Btn("StarterPacksCanvas", starter, g.StarterPacksCanvas);
            g.tweens_starter = Tweens(starter);

            Transform load = Screen("load_canvas", "Supply drop", "Груз", out g.load_canvas);
            // Three icon slots, each with a count text as a child.
            g.i_load_icon = Many(3, i => Img("i_load_icon " + i, load));
            g.t_load_count = Many(3, i => Txt("t_load_count", g.i_load_icon[i].transform));
            Btn("TakeLoads", load, g.TakeLoads);
            Btn("LoadCanvas", load, g.LoadCanvas);
            g.tweens_load = Tweens(load);

            Transform petShop = Screen("petShop_canvas", "Pets", "Питомцы", out g.petShop_canvas);
            // Four pet slots. The Free and Locked labels both exist on every buy button and start
            // with their Text disabled.
            g.pet_image = Many(4, i => Img("pet_image " + i, petShop));
            g.pet_name = Many(4, i => Txt("pet_name", g.pet_image[i].transform));
            g.pet_buy_button = Many(4, i => Btn("BuyPet " + i, petShop, () => g.BuyPet(i)));
            g.pet_buy_text = Many(4, i => Tr(Txt("pet_buy_text", g.pet_buy_button[i].transform, false), "Free", "Бесплатно"));
            g.pet_lock_text = Many(4, i => Tr(Txt("pet_lock_text", g.pet_buy_button[i].transform, false), "Locked", "Закрыто"));
            g.pet_buy_sprites = Sprites("pet_buy", 2);
            Btn("PetShopCanvas", petShop, g.PetShopCanvas);
        }
    }
}
