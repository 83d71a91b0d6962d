/*
 * Drives the heads-up display and the game's modal screens: inventory, chest, crafting, map, shop,
 * starter packs, airplane loads, tasks, pet shop, sleep, pause, loss and tutorial. Other classes
 * reach it through the static Instance that Awake sets. Most screens open and close through one
 * toggle method; opening usually sets Time.timeScale to 0, hides the HUD through GameCanvas, fills
 * widgets from the manager singletons and plays the screen's TweenUI entries, and the next call
 * undoes this. Selections such as inv_index, chest_index, chest_inv_index and crf_index hold -1
 * when nothing is picked. While time is stopped, saving, sleeping, crafting and cooldown
 * coroutines wait on unscaled or realtime clocks, whereas HUD effects like the damage flash and
 * fishing bar follow scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Survival
{
    public class GUIManager : MonoBehaviour
    {
        /// <summary>
        /// Overwritten by each Awake, so it refers to the most recently awakened manager.
        /// </summary>
        private static GUIManager instance;
        public static GUIManager Instance { get { return instance; } }

        [Header("Common")]
        public AudioSource auSource;
        public AudioClip auClip_button;
        public AudioClip auClip_craft;

        [Space(12f)]
        [Header("Game UI")]
        public Canvas game_canvas;
        public Canvas lose_canvas;
        public Canvas loading_canvas;
        public Text daysSurvive_text;
        public Image game_hp_bar;
        public Image game_food_bar;
        public Image game_exp_bar;
        public Text game_exp_t_0;
        public Text game_exp_t_1;
        public Text game_exp_t_2;
        public Image attack_image;

        public Button b_build_exit;
        public GameObject b_rotate;
        public Text t_block_count;
        /// <summary>
        /// GAME or BUILD; the inventory and craft toggles check for BUILD and call SetGameMode
        /// before opening.
        /// </summary>
        public GAMEMOD gameMod;

        /// <summary>
        /// Weapon held when build mode began; SetGameMode re-selects it unless the player is
        /// swimming.
        /// </summary>
        private ItemType prev_tool;
        private Player player;
        public Text t_time;
        public Text t_day;

        public Image fishing_bg;
        public Image fishing_fill;

        public List<GameObject> hp_rewards;
        public List<GameObject> sat_rewards;
        public Image tool_hp_bg;
        public Image tool_hp_feel;
        public Button map_button;
        public Image aim;
        public Image dmgImage;
        public Button b_toPlace;
        public Image taskNotification;

        /// <summary>
        /// Level and exp seen at the last BarsRefresh; a difference on the next refresh starts the
        /// pulse animation on that number.
        /// </summary>
        private int prev_upd_lvl = 0;
        private int prev_upd_xp = 0;

        [Space(12f)]
        [Header("Menu")]
        public Canvas pause_canvas;
        public Image pause_disabling;
        public Text t_saving;
        public Text t_saved;
        public Text t_save_percent;
        /// <summary>
        /// Chooses the branch the next Pause call takes; true while the pause menu is up.
        /// </summary>
        private bool pause;

        [Space(12f)]
        [Header("Tutorial")]
        public Canvas tutorial_canvas;
        public List<GameObject> tutorials;
        /// <summary>
        /// Index into tutorials of the page currently shown.
        /// </summary>
        private int current_tutorial;

        [Space(12f)]
        [Header("Inventory UI")]
        public Canvas inv_canvas;
        /// <summary>
        /// One entry per inventory slot, indexed like Inventory.items; Refresh_Inventory touches
        /// every index below Inventory.maxSize, so these arrays need at least that many entries.
        /// </summary>
        public Image[] inv_icons = new Image[24];
        public Image[] inv_accent = new Image[24];
        public Text[] inv_count = new Text[24];

        public Image inv_hp_bar;
        public Image inv_food_bar;
        public Image inv_exp_bar;
        public Text inv_exp_t_0;
        public Text inv_exp_t_1;
        public Text inv_exp_t_2;

        public Button use_button;
        public Sprite use_active;
        public Sprite use_desactive;
        public RectTransform inv_scroll_content;

        /// <summary>
        /// Selected inventory slot, or -1 for none; Refresh_Accent and B_use read Inventory.items
        /// at this index, so it must point at an occupied slot when not -1.
        /// </summary>
        private int inv_index = 0;

        [Space(12f)]
        [Header("Chest UI")]
        public Canvas chest_canvas;
        public Image[] chest_icons;
        public Image[] chest_accent;
        public Text[] chest_count;

        public Image[] chest_inv_icons;
        public Image[] chest_inv_accent;
        public Text[] chest_inv_count;

        public Button chest_button;
        public Sprite chest_b_right;
        public Sprite chest_b_left;
        public RectTransform chest_content;

        /// <summary>
        /// Chest passed to ChestCanvasOn; ChestRefresh and ChestMove act on it until another chest
        /// is opened.
        /// </summary>
        private Chest current_chest;
        /// <summary>
        /// At most one of this and chest_index is not -1, since ChestCell and ChestInvCell each
        /// clear the other; ChestMove picks the transfer direction from whichever is set.
        /// </summary>
        private int chest_inv_index = -1;
        private int chest_index = -1;

        [Space(12f)]
        [Header("Craft UI")]
        public Canvas crf_canvas;
        /// <summary>
        /// Sized for 32 cells, so a single recipe type can list at most 32 recipes before
        /// Refresh_Craft runs off the arrays.
        /// </summary>
        public GameObject[] crf_cells = new GameObject[32];
        public Image[] crf_icons = new Image[32];
        public Image[] crf_accent = new Image[32];
        public Image[] crf_categories;
        public Text[] crf_inv_count = new Text[32];
        public Sprite[] crf_cat_sprite;

        /// <summary>
        /// Maps a visible craft cell to its index in CraftManager.recipes; rebuilt on every tab
        /// change, so it is only valid for the current tab.
        /// </summary>
        private int[] recipe_id = new int[32];
        /// <summary>
        /// Number of craft cells filled for the current tab.
        /// </summary>
        private int rec_count;
        /// <summary>
        /// Selected craft cell, or -1; it indexes recipe_id, not the recipe list directly.
        /// </summary>
        private int crf_index = -1;
        /// <summary>
        /// Result of the last DisplayCraftInformation check; CraftItem uses it to choose a normal
        /// craft or the ad-backed path.
        /// </summary>
        private bool canCraft = false;
        /// <summary>
        /// Ad-backed crafts still available; the ad path in ICraft spends one and IRewTimer gives
        /// them back one per 60 seconds, refilling from 0 up to 2.
        /// </summary>
        private int crf_rew_count = 2;
        /// <summary>
        /// Seconds left before the next ad-backed craft is restored; shown on the button when no
        /// charges remain.
        /// </summary>
        private float crf_rew_timer = 0f;
        /// <summary>
        /// True while IRewTimer runs, so finishing an ad craft doesn't start a second countdown.
        /// </summary>
        private bool isIRewTimer = false;

        public ScrollRect scroll_view;
        public RectTransform crf_scroll_content;
        public Image craftItemImage;
        public Text craftItemText;

        /// <summary>
        /// Layout positions ResImagePos uses when a recipe needs one, two or three resources.
        /// </summary>
        public Vector3 respos1;
        public Vector3[] respos2;
        public Vector3[] respos3;

        public Image[] resourceImage = new Image[3];
        public RectTransform[] resourceCell = new RectTransform[3];
        public Text[] resourceText = new Text[3];

        public Button b_craft_item;
        public Text t_craft_item;

        public Sprite[] s_craft_item;

        public Image i_crf_bar_bg;
        public Image i_crf_bar;
        public Image i_crf_ray_target;
        public Text t_crf_bar_percent;

        public Text t_crf_bench;
        public Text t_crf_fire;
        public Text t_crf_stove;
        public Text t_crf_space_inv;

        [Space(12f)]
        [Header("Map UI")]
        public Canvas map_canvas;
        public Image i_map;
        public Image i_player;
        public Image i_tracker;

        [Space(12f)]
        [Header("Sleep UI")]
        public Canvas sleep_canvas;
        public Image i_sl_bg;
        public Image i_sl_bar_bg;
        public Image i_sl_bar;
        public Text t_sl_timer;
        public Text t_sl_text;

        /// <summary>
        /// Time that ISleep advances in ten-minute steps and then writes back to WorldManager.
        /// </summary>
        private WorldTime sleepTime;



        [Space(12f)]
        [Header("Shop UI")]
        public Canvas shop_canvas;
        public Text[] shop_count;
        /// <summary>
        /// Seconds until BuyInShop works again; 0 means a purchase is allowed.
        /// </summary>
        private float shopFreeCD;
        public Image[] shop_buy;
        public Text[] shop_buy_text;
        public Sprite[] shop_buy_sprites;

        [Space(12f)]
        [Header("Starter Packs UI")]
        public Canvas starterPack_canvas;
        public Text[] t_starter;

        [Space(12f)]
        [Header("Load")]
        public Canvas load_canvas;
        public Text[] t_load_count;
        public Image[] i_load_icon;

        [Space(12f)] [Header("Tween")]
        public TweenUI[] tweens_pause;
        public TweenUI[] tweens_craft;
        public TweenUI[] tweens_inventory;
        public TweenUI[] tweens_shop;
        public TweenUI[] tweens_starter;
        public TweenUI[] tweens_map;
        public TweenUI[] tweens_lose;
        public TweenUI[] tweens_load;
        public TweenUI[] tweens_tasks;

        [Space(12f)]
        [Header("Task UI")]
        public Canvas task_canvas;
        public RectTransform task_content;
        public RectTransform task_content_anchor;
        public TaskPanel taskPanel_prefab;

        /// <summary>
        /// Panels spawned by TaskRefresh; each refresh destroys them before building new ones.
        /// </summary>
        public List<TaskPanel> current_tasks;
        public Sprite task_complete_sprite;
        public Sprite task_notcomplete_sprite;

        public Image b_daily_im;
        public Image b_ndaily_im;
        public Sprite b_active;
        public Sprite b_disactive;

        [Space(12f)]
        [Header("PetShop UI")]
        public Canvas petShop_canvas;
        public Image[] pet_image;
        public Button[] pet_buy_button;
        public Text[] pet_name;
        public Text[] pet_buy_text;
        public Text[] pet_lock_text;

        public Sprite[] pet_buy_sprites;
        [Space(12f)]
        [Header("Testing")]

        public Slider sliderhp;
        public Canvas adsCanvas;
        public Text adsText;
        public Text adTimeText;
        public Text rewardTimeText;



        /// <summary>
        /// Filled side by side by RefreshMap and emptied together when the map closes, so marker i
        /// always belongs to tracker i.
        /// </summary>
        List<Image> trackerMarkers = new List<Image>();
        List<Tracker> trackers = new List<Tracker>();


        private void Awake()
        {
            instance = this;
            // Starts each session with two ad-backed crafts and no cooldown running.
            crf_rew_count = 2;
            crf_rew_timer = 0f;
        }

        #region Common
        public void ButtonSound()
        {
            // PlayOneShot layers the click over anything the source is already playing instead of
            // replacing it.
            auSource.PlayOneShot(auClip_button);
        }
        #endregion
        #region Game
        /// <summary>
        /// Sets the HUD to its starting state and binds the GameManager player, so it must run
        /// after that player exists. Seeding prev_upd_lvl and prev_upd_xp from the player before
        /// BarsRefresh keeps the first refresh from pulsing the level and exp numbers.
        /// </summary>
        public void Init()
        {
            lose_canvas.enabled = false;
            pause_canvas.enabled = false;
            GameCanvas(true);
            map_canvas.enabled = false;
            gameMod = GAMEMOD.GAME;
            player = GameManager.Instance.player;
            prev_upd_lvl = player.Level;
            prev_upd_xp = player.Exp;
            BarsRefresh();
            attack_image.sprite = ItemManager.Instance.GetItemInfo(ItemType.TOOL_HAND).sprite;
            BarsRefresh();
        }

        /// <summary>
        /// Shows or hides the HUD; when shown, the map button appears only if the inventory holds
        /// at least one OTHER_MAP item, so picking up or losing a map takes effect the next time
        /// the HUD is shown.
        /// </summary>
        void GameCanvas(bool b)
        {
            if (b)
            {
                game_canvas.enabled = true;
                if (Inventory.Instance.ItemCount(ItemType.OTHER_MAP) > 0)
                {
                    map_button.gameObject.SetActive(true);
                }
                else
                {
                    map_button.gameObject.SetActive(false);
                }
            }
            else
            {
                game_canvas.enabled = false;
            }
        }

        /// <summary>
        /// Writes player stats to whichever bar set is visible: the HUD when game_canvas is
        /// enabled, otherwise the inventory panel. Callers that switch canvases must call it after
        /// GameCanvas so the right set is chosen. Example: level 3, exp 40 and levelExp[3] of 100
        /// give HUD texts "3", "40" and "/100 xp", or "level 3", "40/" and "100 xp" in the
        /// inventory.
        /// </summary>
        public void BarsRefresh()
        {
            if (game_canvas.enabled)
            {
                game_hp_bar.fillAmount = player.Hp;
                game_food_bar.fillAmount = player.Satiety;
                game_exp_bar.fillAmount = player.ExpPercent;
                game_exp_t_0.text = player.Level.ToString();

                if (prev_upd_lvl != player.Level)
                {
                    StartCoroutine(IExpAccent(game_exp_t_0));
                }

                game_exp_t_1.text = player.Exp.ToString();

                if (prev_upd_xp != player.Exp)
                {
                    StartCoroutine(IExpAccent(game_exp_t_1));
                }

                // Reads the threshold at the current level, so levelExp needs an entry for every
                // level the player can reach.
                game_exp_t_2.text = "/" + player.levelExp[player.Level] + " xp";
            }
            else
            {
                inv_hp_bar.fillAmount = player.Hp;
                inv_food_bar.fillAmount = player.Satiety;
                inv_exp_bar.fillAmount = player.ExpPercent;
                inv_exp_t_0.text = "level " + player.Level;
                inv_exp_t_1.text = player.Exp + "/";
                inv_exp_t_2.text = player.levelExp[player.Level] + " xp";
            }
            // Both branches record the values, so a change made while the inventory is open won't
            // pulse later on the HUD.
            prev_upd_lvl = player.Level;
            prev_upd_xp = player.Exp;
        }

        /// <summary>
        /// Pulses a number after a change: it starts at 1.32 scale and shrinks 0.01 per fixed step
        /// for 32 steps, ending at exactly 1.00, while turning yellow and then fading back toward
        /// white.
        /// </summary>
        IEnumerator IExpAccent(Text text)
        {
            Color32 c = Color.yellow;
            text.color = c;
            float current_scale = 1.32f;
            text.rectTransform.localScale = new Vector3(current_scale, current_scale, 1f);
            for (int i = 0; i < 32; i++)
            {
                yield return new WaitForFixedUpdate();
                current_scale -= 0.01f;
                text.rectTransform.localScale = new Vector3(current_scale, current_scale, 1f);
                // Doubling the blue channel of yellow each step, capped at 255, brings it to full
                // blue within a few steps, which lightens the text toward white before the final
                // reset.
                int bval = c.b * 2;
                if (bval > 255)
                {
                    bval = 255;
                }
                c.b=(byte) bval;
                text.color = c;
            }
            text.color = Color.white;
        }

        public void DamageImage()
        {
            StartCoroutine(IdmgImage());
        }

        /// <summary>
        /// Flashes a red overlay at 0.2 alpha that fades to 0 over 0.3 seconds of scaled time, so
        /// it freezes while time is stopped.
        /// </summary>
        IEnumerator IdmgImage()
        {
            float a = 0.2f;
            dmgImage.gameObject.SetActive(true);
            Color c = new Color(1f, 0f, 0f, a);
            dmgImage.color = c;
            float t = 0.3f;
            // Fade rate per second: 0.2 / 0.3 is about 0.67 alpha per second, so alpha reaches 0
            // as t runs out; the clamp absorbs overshoot on the last frame.
            float cf = a / t;
            do
            {
                float fd = Time.deltaTime;
                t -= fd;
                a -= fd * cf;
                if (a < 0f) { a = 0f; }
                c.a = a;
                dmgImage.color = c;
                yield return null;
            } while (t > 0f);
            dmgImage.gameObject.SetActive(false);
        }

        public void ToPlaceEnable(bool b)
        {
            b_toPlace.gameObject.SetActive(b);
        }

        public void TaskNotification()
        {
            // The active check keeps a second call from starting another slide while one is in
            // progress.
            if (!taskNotification.gameObject.activeSelf)
            {
                StartCoroutine(ITaskNot());
            }
        }

        /// <summary>
        /// Slides the notice 280 units right over 70 frames, holds it for 2 scaled seconds, then
        /// slides it back the same distance, so it ends where it began. The waits use scaled time,
        /// so the notice stays out while the game is paused.
        /// </summary>
        IEnumerator ITaskNot()
        {
            taskNotification.gameObject.SetActive(true);
            
            yield return new WaitForSeconds(0.5f);
            
            for (int i = 0; i < 70; i++)
            {
                Vector3 v = taskNotification.rectTransform.localPosition;
                v.x += 4;
                taskNotification.rectTransform.localPosition = v;
                yield return null;
            }
            yield return new WaitForSeconds(2f);

            for (int i = 0; i < 70; i++)
            {
                Vector3 v = taskNotification.rectTransform.localPosition;
                v.x -= 4;
                taskNotification.rectTransform.localPosition = v;
                yield return null;
            }
            

            taskNotification.gameObject.SetActive(false);
        }

        /// <summary>
        /// Stops game time and shows the first page; SkipTutorial, reached directly or from the
        /// last page, restores time.
        /// </summary>
        public void StartTutorial()
        {
            tutorial_canvas.enabled = true;
            tutorials[0].SetActive(true);
            current_tutorial = 0;
            Time.timeScale = 0f;
        }

        public void NextTutorial()
        {
            // Advances while more pages remain; the last page's next press ends the tutorial.
            if (current_tutorial < tutorials.Count - 1)
            {
                tutorials[current_tutorial].SetActive(false);
                current_tutorial++;
                tutorials[current_tutorial].SetActive(true);
            }
            else
            {
                SkipTutorial();
            }
        }

        public void SkipTutorial()
        {
            tutorial_canvas.enabled = false;
            Time.timeScale = 1f;
        }

        /// <summary>
        /// Leaves build mode and hides its buttons; the previous tool is restored only when the
        /// player isn't swimming.
        /// </summary>
        public void SetGameMode()
        {
            gameMod = GAMEMOD.GAME;
            b_build_exit.gameObject.SetActive(false);
            b_rotate.gameObject.SetActive(false);
            CraftManager.Instance.StopBuildMod();
            if (player.playerState != PlayerState.Swiming)
            {
                WeaponManager.Instance.SelectWeapon(prev_tool);
            }
            
            
        }

        public void SetBuildMode(BuildType buildType, ItemType itemType)
        {
            // Build mode can't start while swimming; the call then does nothing.
            if (player.playerState != PlayerState.Swiming)
            {
                gameMod = GAMEMOD.BUILD;
                b_build_exit.gameObject.SetActive(true);
                attack_image.sprite = ItemManager.Instance.GetItemInfo(itemType).sprite;
                // The current tool must be captured before the hammer is selected below, or
                // SetGameMode would restore the hammer.
                prev_tool = WeaponManager.Instance.current_weapon.GetItemType();
                CraftManager.Instance.BuildMod(buildType, itemType);
                // Shows how many of the placed item the inventory holds at entry.
                t_block_count.text = Inventory.Instance.ItemCount(itemType).ToString();
                WeaponManager.Instance.SelectWeapon(ItemType.TOOL_HUMMER);
            }
            
        }
         
        public void TimeRefresh(WorldTime wt)
        {
            t_time.text = wt.StringTime();
            t_day.text = wt.day.ToString();
        }

        /// <summary>
        /// Index 0 heals and 1 feeds the player fully, and only after RewarderAd returns true; any
        /// other index changes no stat but still refreshes the reward buttons.
        /// </summary>
        public void RewardStats(int i)
        {
            if (AdsManager.Instance.RewarderAd())
            {
                if (i == 0) { player.Heal(1f); }
                if (i == 1) { player.Eat(1f); }
                RefreshRewards();
            }
        }

        /// <summary>
        /// Shows the heal reward buttons while Hp is below 0.5 and the food ones while Satiety is
        /// below 0.5; both stats are treated as fractions of 1.
        /// </summary>
        public void RefreshRewards()
        {
            bool IsHpLow;
            if (player.Hp < 0.5f)
            {
                IsHpLow = true;
            }
            else
            {
                IsHpLow = false;
            }
            bool IsSatLow;
            if (player.Satiety < 0.5f)
            {
                IsSatLow = true;
            }
            else
            {
                IsSatLow = false;
            }
            for (int i = 0; i < hp_rewards.Count; i++)
            {
                hp_rewards[i].SetActive(IsHpLow);
            }
            for (int i = 0; i < sat_rewards.Count; i++)
            {
                sat_rewards[i].SetActive(IsSatLow);
            }
        }

        public void ToolHpActive()
        {
            tool_hp_bg.gameObject.SetActive(true);
            // Fills the durability bar with the stored hp of the item type currently equipped.
            tool_hp_feel.fillAmount = Inventory.Instance.GetItemHp(WeaponManager.Instance.current_weapon.GetItemType());
        }

        public void ToolHpDisactive()
        {
            tool_hp_bg.gameObject.SetActive(false);
        }

        public void ToolHpChangeHpValue(float f)
        {
            tool_hp_feel.fillAmount = f;
        }

        /// <summary>
        /// Hides the HUD, pause, inventory and craft screens, shows days survived from the world
        /// clock, and plays the loss tweens.
        /// </summary>
        public void LoseCanv()
        {
            pause_canvas.enabled = false;
            GameCanvas(false);
            inv_canvas.enabled = false;
            crf_canvas.enabled = false;
            lose_canvas.enabled = true;
            daysSurvive_text.text = WorldManager.Instance.time.day.ToString();
            for (int i=0;i < tweens_lose.Length; i++)
            {
                tweens_lose[i].Tween();
            }
        }

        /// <summary>
        /// Only after RewarderAd returns true: heals and feeds fully, returns to the HUD and sets
        /// time scale back to 1.
        /// </summary>
        public void RewardContinue()
        {
            if (AdsManager.Instance.RewarderAd())
            {
                player.Heal(1f);
                player.Eat(1f);
                lose_canvas.enabled = false;
                GameCanvas(true);
                Time.timeScale = 1f;
            }
        }


        /// <summary>
        /// Toggles pause; opening stops time, hides the HUD, tweens the menu in and reports Pause,
        /// while closing reverses it and reports Resume.
        /// </summary>
        public void Pause()
        {
            if (!pause)
            {
                pause = true;
                Time.timeScale = 0f;
                GameCanvas(false);
                pause_canvas.enabled = true;
                for(int i = 0; i < tweens_pause.Length; i++)
                {
                    tweens_pause[i].Tween();
                }
                Analytics.Instance.SendAnalyticsMessage(AEventType.Pause);
            }
            else
            {
                pause = false;
                Time.timeScale = 1f;
                GameCanvas(true);
                pause_canvas.enabled = false;
                Analytics.Instance.SendAnalyticsMessage(AEventType.Resume);
            }
        }

        public void MainMenu()
        {
            // Shows the loading canvas before the synchronous scene load so it is visible when the
            // switch happens.
            loading_canvas.enabled = true;
            Analytics.Instance.SendAnalyticsMessage(AEventType.MainMenu_FromGame);
            SceneManager.LoadScene("Menu");
        }
        /// <summary>
        /// Copies whether "wassave" is 1 into the "m" preference, then reloads the Game scene.
        /// </summary>
        public void Restart()
        {
            if (PlayerPrefs.GetInt("wassave") == 1)
            {
                PlayerPrefs.SetInt("m", 1);
            }
            else
            {
                PlayerPrefs.SetInt("m", 0);
            }
            SceneManager.LoadScene("Game");
        }
        public void Settings()
        {
        }
        /// <summary>
        /// Starts the saving display and then saves; the display's percentage is driven by elapsed
        /// time, not by the save call.
        /// </summary>
        public void Save()
        {
            StartCoroutine(ISaveCor());
            GameManager.Instance.Save();
        }

        /// <summary>
        /// Shows 0% to 100% over one real second, holds 100% for 0.25 s, then shows the saved label
        /// for 0.5 s. Unscaled time keeps it running while the pause menu has time stopped, and
        /// pause_disabling stays active for the whole run.
        /// </summary>
        IEnumerator ISaveCor()
        {
            pause_disabling.gameObject.SetActive(true);
            t_saving.enabled = true;
            t_save_percent.enabled = true;
            t_save_percent.text = "0%";
            float time = 0f;
            do
            {
                time += Time.unscaledDeltaTime;
                // Clamping to 1 lets the last frame print exactly 100% and ends the loop.
                if (time>1f){ time = 1f; }
                t_save_percent.text = Mathf.Ceil(time*100f).ToString() + "%";
                yield return null;
            }
            while (time < 1f);
            yield return new WaitForSecondsRealtime(0.25f);
            t_saving.enabled = false;
            t_save_percent.enabled = false;
            t_saved.enabled = true;
            yield return new WaitForSecondsRealtime(0.5f);
            t_saved.enabled = false;
            pause_disabling.gameObject.SetActive(false);
        }


        /// <summary>
        /// First call stops time, hides the HUD, shows the sleep screen and starts the fade-in that
        /// leads into ISleep. Once sleep finishes, SlFade calls this method again and the else
        /// branch restores time and the HUD.
        /// </summary>
        public void Sleep()
        {
            if (!sleep_canvas.enabled)
            {
                Time.timeScale = 0f;
                GameCanvas(false);
                sleep_canvas.enabled = true;

                StartCoroutine(SlFade(true));

                i_sl_bar.fillAmount = 0f;
                sleepTime = WorldManager.Instance.GetTime();
                t_sl_timer.text = sleepTime.StringTime();

            }
            else
            {
                Time.timeScale = 1f;
                GameCanvas(true);
                sleep_canvas.enabled = false;

            }


        }

        /// <summary>
        /// Fades the sleep screen's five elements together by 0.02 alpha per frame, about 50 frames
        /// each way; fading in starts ISleep, and fading out ends by calling Sleep to close the
        /// screen.
        /// </summary>
        IEnumerator SlFade(bool b)
        {
            Color c1 = i_sl_bg.color;
            Color c2 = i_sl_bar.color;
            Color c3 = i_sl_bar_bg.color;
            Color c4 = t_sl_text.color;
            Color c5 = t_sl_timer.color;
            if (b)
            {
                for (float f = 0f; f < 1f; f += 0.02f)
                {
                    c1.a = f;
                    c2.a = f;
                    c3.a = f;
                    c4.a = f;
                    c5.a = f;
                    i_sl_bg.color = c1;
                    i_sl_bar.color = c2;
                    i_sl_bar_bg.color = c3;
                    t_sl_text.color = c4;
                    t_sl_timer.color = c5;
                    yield return null;
                }
                StartCoroutine(ISleep());
            }
            else
            {
                for (float f = 1f; f > 0f; f -= 0.02f)
                {
                    c1.a = f;
                    c2.a = f;
                    c3.a = f;
                    c4.a = f;
                    c5.a = f;
                    i_sl_bg.color = c1;
                    i_sl_bar.color = c2;
                    i_sl_bar_bg.color = c3;
                    t_sl_text.color = c4;
                    t_sl_timer.color = c5;
                    yield return null;
                }
                Sleep();
            }
        }

        /// <summary>
        /// Advances sleepTime 48 times by 10 minutes, 480 in-game minutes, at 0.05 real seconds
        /// each, about 2.4 s in all. The bar reaches 0.96 by steps and is then set to 1, and the
        /// new time is applied before the fade-out.
        /// </summary>
        IEnumerator ISleep()
        {
            for (int i = 0; i < 48; i++)
            {
                i_sl_bar.fillAmount += 0.02f;
                sleepTime.ChangeMinute(10);
                t_sl_timer.text = sleepTime.StringTime();
                yield return new WaitForSecondsRealtime(0.05f);
            }
            i_sl_bar.fillAmount = 1f;
            WorldManager.Instance.SetTime(sleepTime);
            StartCoroutine(SlFade(false));
        }

        public void startFishing(Fishing fishing)
        {
            StartCoroutine(IFishing(fishing));
        }

        /// <summary>
        /// Fills the fishing bar over 2 seconds of scaled time, then calls FishingEnd and hides the
        /// bar; clamping t to 2 makes the final fill exactly 1.
        /// </summary>
        IEnumerator IFishing(Fishing fishing)
        {
            fishing_bg.gameObject.SetActive(true);
            float t = 0f;
            do
            {
                t += Time.deltaTime;
                if (t > 2f)
                {
                    t = 2f;
                }
                fishing_fill.fillAmount = t / 2f;
                yield return null;
            }
            while (t < 2f);
            fishing.FishingEnd();
            fishing_bg.gameObject.SetActive(false);
        }

        #endregion
        #region Inventory

        /// <summary>
        /// Toggles the inventory; opening leaves build mode, stops time, clears the selection and
        /// disables the use button until a cell is picked.
        /// </summary>
        public void B_Inventory()
        {

            if (!inv_canvas.enabled)
            {
                Time.timeScale = 0f;
                
                
                
                if (gameMod == GAMEMOD.BUILD) { SetGameMode(); }
                inv_index = -1;
                inv_canvas.enabled = true;
                GameCanvas(false);
                use_button.image.sprite = use_desactive;
                use_button.enabled = false;
                Refresh_Inventory();
                // Called after GameCanvas(false) so BarsRefresh fills the inventory's bars rather
                // than the HUD's.
                BarsRefresh();
                inv_scroll_content.localPosition = Vector3.zero;
                for (int i=0;i<tweens_inventory.Length;i++)
                {
                    tweens_inventory[i].Tween();
                }
            }
            else
            {
                Time.timeScale = 1f;
                inv_canvas.enabled = false;
                GameCanvas(true);
                // Now that the HUD is back, this refresh updates the HUD bars with anything
                // changed while the inventory was open.
                BarsRefresh();
            }
        }

        /// <summary>
        /// Shows icon and count for slots 0 to items.Count-1 and hides the rest up to maxSize. For
        /// example, 5 items with a maxSize of 24 leave slots 5-23 hidden.
        /// </summary>
        void Refresh_Inventory()
        {
            for (int i = 0; i < Inventory.Instance.items.Count; i++)
            {
                inv_icons[i].gameObject.SetActive(true);
                inv_count[i].enabled = true;
                inv_icons[i].sprite = ItemManager.Instance.GetItemInfo(Inventory.Instance.items[i].itemType).sprite;
                inv_count[i].text = Inventory.Instance.items[i].count.ToString();
            }
            for (int i = Inventory.Instance.items.Count; i < Inventory.Instance.maxSize; i++)
            {
                inv_icons[i].gameObject.SetActive(false);
                inv_count[i].enabled = false;
            }
            Refresh_Accent();
        }

        /// <summary>
        /// Drops one unit of the selected item; when that item is the equipped tool, the hand is
        /// selected first. A false result from RemoveItem clears the selection.
        /// </summary>
        public void B_delete()
        {
            if (inv_index != -1)
            {
                if (Inventory.Instance.items[inv_index].itemType == WeaponManager.Instance.current_weapon.GetItemType())
                {
                    WeaponManager.Instance.SelectWeapon(ItemType.TOOL_HAND);
                }
                if (!Inventory.Instance.RemoveItem(Inventory.Instance.items[inv_index].itemType, 1))
                {
                    inv_index = -1;
                }
                Refresh_Inventory();
            }
        }

        /// <summary>
        /// Acts on the selected item by category. Tools are equipped, unless swimming, and close
        /// the inventory. Food adds 0.5 satiety and 0.25 health, HP items add 0.5 health, and each
        /// of those uses one unit. Build items enter build mode, and seeds plant in the nearest
        /// empty garden bed. Resource items have the use button disabled in Refresh_Accent.
        /// </summary>
        public void B_use()
        {
            if (inv_index >= 0)
            {
                if (ItemManager.Instance.GetItemInfo(Inventory.Instance.items[inv_index].itemType).itemCategoty == ItemCategory.TOOL)
                {
                    if (player.playerState != PlayerState.Swiming)
                    {
                        WeaponManager.Instance.SelectWeapon(Inventory.Instance.items[inv_index].itemType);
                    }
                    B_Inventory();
                }
                else if (ItemManager.Instance.GetItemInfo(Inventory.Instance.items[inv_index].itemType).itemCategoty == ItemCategory.FOOD)
                {
                    player.Eat(0.5f);
                    player.Heal(0.25f);
                    RemoveInIndex(1);
                }
                else if (ItemManager.Instance.GetItemInfo(Inventory.Instance.items[inv_index].itemType).itemCategoty == ItemCategory.HP)
                {
                    player.Heal(0.5f);
                    RemoveInIndex(1);
                }
                else if (ItemManager.Instance.GetItemInfo(Inventory.Instance.items[inv_index].itemType).itemCategoty == ItemCategory.BUILD)
                {
                    // Closing first is needed so build mode starts with time running; the close
                    // branch leaves inv_index intact, so the item lookup below is still valid.
                    B_Inventory();
                    SetBuildMode(ItemManager.Instance.GetItemInfo(Inventory.Instance.items[inv_index].itemType).buildType, Inventory.Instance.items[inv_index].itemType);
                }
                else if (ItemManager.Instance.GetItemInfo(Inventory.Instance.items[inv_index].itemType).itemCategoty == ItemCategory.SEEDS)
                {
                    GardenBed gb = player.FindNearestGardenbed();
                    // Nothing happens, and the inventory stays open, when there is no bed nearby
                    // or the nearest already has a plant.
                    if (gb != null)
                    {
                        if(gb.plant == null)
                        {
                            gb.PlantSeeds(Inventory.Instance.items[inv_index].itemType);
                            RemoveInIndex(1);
                            TaskManager.Instance.SendTask(TaskType.Use_seeds, 1f);
                            B_Inventory();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes count units of the selected item, clears the selection and redraws the slots.
        /// </summary>
        void RemoveInIndex(int count)
        {
            Inventory.Instance.RemoveItem(Inventory.Instance.items[inv_index].itemType, count);
            inv_index = -1;
            Refresh_Inventory();
        }

        public void B_cell(int i)
        {
            inv_index = i;
            Refresh_Accent();
        }

        /// <summary>
        /// Clears the highlight on occupied slots, then lights the selected one and enables the use
        /// button for any category except RESOURCE.
        /// </summary>
        public void Refresh_Accent()
        {
            for (int i = 0; i < Inventory.Instance.items.Count; i++)
            {
                inv_accent[i].gameObject.SetActive(false);
            }
            if (inv_index >= 0 && inv_index < Inventory.Instance.maxSize)
            {
                inv_accent[inv_index].gameObject.SetActive(true);
                if (ItemManager.Instance.GetItemInfo(Inventory.Instance.items[inv_index].itemType).itemCategoty != ItemCategory.RESOURCE)
                {
                    use_button.image.sprite = use_active;
                    use_button.enabled = true;
                }
                else
                {
                    use_button.image.sprite = use_desactive;
                    use_button.enabled = false;
                }
            }
        }
        #endregion

        #region Chest

        /// <summary>
        /// Resets the chest scroll and both selections, stops time and binds the chest for later
        /// moves.
        /// </summary>
        public void ChestCanvasOn(Chest chest)
        {
            chest_content.localPosition = Vector3.zero;
            Time.timeScale = 0f;
            chest_canvas.enabled = true;
            chest_index = -1;
            chest_inv_index = -1;
            current_chest = chest;
            ChestRefresh();
        }

        public void ChestCanvasOff()
        {
            Time.timeScale = 1f;
            chest_canvas.enabled = false;
        }

        void ChestRefresh()
        {
            // The chest view has 9 slots and the inventory side one per inventory slot. Both loops
            // hide slots past the current item count.
            for (int i = 0; i < 9; i++)
            {
                if (i < current_chest.items.Count)
                {
                    chest_icons[i].gameObject.SetActive(true);
                    chest_count[i].gameObject.SetActive(true);
                    chest_icons[i].sprite = ItemManager.Instance.GetItemInfo(current_chest.items[i].itemType).sprite;
                    chest_count[i].text = current_chest.items[i].count.ToString();
                }
                else
                {
                    chest_icons[i].gameObject.SetActive(false);
                    chest_count[i].gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < Inventory.Instance.maxSize; i++)
            {
                if (i < Inventory.Instance.items.Count)
                {
                    chest_inv_icons[i].gameObject.SetActive(true);
                    chest_inv_count[i].gameObject.SetActive(true);
                    chest_inv_icons[i].sprite = ItemManager.Instance.GetItemInfo(Inventory.Instance.items[i].itemType).sprite;
                    chest_inv_count[i].text = Inventory.Instance.items[i].count.ToString();
                }
                else
                {
                    chest_inv_icons[i].gameObject.SetActive(false);
                    chest_inv_count[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Picking a chest slot clears any inventory pick and turns the move button to point left,
        /// toward the inventory.
        /// </summary>
        public void ChestCell(int inx)
        {
            chest_index = inx;
            chest_inv_index = -1;
            ChestRefreshAccent(true);
            chest_button.image.sprite = chest_b_left;
        }

        /// <summary>
        /// Picking an inventory slot clears any chest pick and turns the move button to point
        /// right, toward the chest.
        /// </summary>
        public void ChestInvCell(int inx)
        {
            chest_index = -1;
            chest_inv_index = inx;
            ChestRefreshAccent(false);
            chest_button.image.sprite = chest_b_right;
        }

        /// <summary>
        /// Highlights only the chosen slot on the side named by isChest and clears every highlight
        /// on the other side.
        /// </summary>
        public void ChestRefreshAccent(bool isChest)
        {
            for (int i = 0; i < 9; i++)
            {
                if (isChest && i == chest_index)
                {
                    chest_accent[i].gameObject.SetActive(true);
                }
                else
                {
                    chest_accent[i].gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < Inventory.Instance.maxSize; i++)
            {
                if (!isChest && i == chest_inv_index)
                {
                    chest_inv_accent[i].gameObject.SetActive(true);
                }
                else
                {
                    chest_inv_accent[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Moves one unit between chest and inventory in the direction of the current pick, then
        /// redraws both sides.
        /// </summary>
        public void ChestMove()
        {
            if (chest_inv_index!=-1)
            {
                ItemType itemType = Inventory.Instance.items[chest_inv_index].itemType;
                // The unit leaves its source only when the destination's AddItem returns true, so
                // a full destination leaves both sides unchanged.
                if (current_chest.AddItem(itemType, 1))
                {
                    Inventory.Instance.RemoveItem(itemType, 1);
                }
                // Once the source holds none of that type, the pick is cleared, since the slot it
                // pointed at no longer holds that item.
                if (Inventory.Instance.ItemCount(itemType) == 0)
                {
                    chest_inv_index = -1;
                    ChestRefreshAccent(false);
                }
            }
            else if (chest_index !=-1)
            {
                ItemType itemType = current_chest.items[chest_index].itemType;
                if (Inventory.Instance.AddItem(itemType, 1))
                {
                    current_chest.RemoveItem(itemType, 1);
                }
                if (current_chest.ItemCount(itemType) == 0)
                {
                    chest_index = -1;
                    ChestRefreshAccent(true);
                }
            }
            ChestRefresh();
        }

        #endregion
        #region Craft

        /// <summary>
        /// Toggles the craft screen; opening leaves build mode, stops time, shows the Tool tab with
        /// nothing selected and resets the scroll.
        /// </summary>
        public void B_Craft_Canv()
        {
            if (!crf_canvas.enabled)
            {
                Time.timeScale = 0f;
                if (gameMod == GAMEMOD.BUILD) { SetGameMode(); }
                crf_canvas.enabled = true;
                GameCanvas(false);
                Refresh_Craft(RecipeType.Tool);
                crf_index = -1;
                Craft_Refresh_Accent();
                DisplayCraftInformation();
                crf_scroll_content.localPosition = Vector3.zero;
                i_crf_ray_target.gameObject.SetActive(false);
                for (int i = 0; i < tweens_craft.Length; i++)
                {
                    tweens_craft[i].Tween();
                }
            }
            else
            {
                Time.timeScale = 1f;
                crf_canvas.enabled = false;
                GameCanvas(true);
            }
        }

        /// <summary>
        /// Tab buttons pass the RecipeType as an int, the same index Refresh_Craft uses for
        /// crf_categories; switching tabs clears the selection because cell indices change meaning.
        /// </summary>
        public void B_Refresh_Craft(int inx)
        {
            Refresh_Craft((RecipeType)inx);
            crf_index = -1;
            Craft_Refresh_Accent();
            DisplayCraftInformation();
        }

        /// <summary>
        /// Lists recipes of one type in cells 0, 1, 2… in recipe-list order and records each cell's
        /// recipe index in recipe_id. For example, recipes of types Tool, Food, Tool fill the Tool
        /// tab with cells 0 and 1, mapped to recipes 0 and 2. Cells show the owned count only when
        /// it is above zero.
        /// </summary>
        void Refresh_Craft(RecipeType recipeType)
        {
            rec_count = 0;
            crf_scroll_content.localPosition = Vector3.zero;
            for (int i = 0; i < CraftManager.Instance.recipes.Count; i++)
            {
                if (CraftManager.Instance.recipes[i].recipeType == recipeType)
                {
                    crf_icons[rec_count].gameObject.SetActive(true);
                    crf_icons[rec_count].sprite = ItemManager.Instance.GetItemInfo(CraftManager.Instance.recipes[i].itemType).sprite;
                    int itemCount = Inventory.Instance.ItemCount(CraftManager.Instance.recipes[i].itemType);
                    if (itemCount > 0)
                    {
                        crf_inv_count[rec_count].gameObject.SetActive(true);
                        crf_inv_count[rec_count].text = itemCount.ToString();
                    }
                    else
                    {
                        crf_inv_count[rec_count].gameObject.SetActive(false);
                    }
                    recipe_id[rec_count] = i;
                    rec_count++;
                }
            }
            for (int i = rec_count; i < crf_cells.Length; i++)
            {
                crf_icons[i].gameObject.SetActive(false);
                crf_inv_count[i].gameObject.SetActive(false);
            }
            // Up to 16 recipes fit without scrolling, so vertical scrolling is turned on only past
            // that.
            if (rec_count <= 16)
            {
                scroll_view.vertical = false;
            }
            else
            {
                scroll_view.vertical = true;
            }

            // Four tabs: the active one gets sprite 1 and the others sprite 0.
            for (int i = 0; i < 4; i++)
            {
                if (i != (int)recipeType) { crf_categories[i].sprite = crf_cat_sprite[0]; }
                else { crf_categories[i].sprite = crf_cat_sprite[1]; }
            }
        }

        /// <summary>
        /// Selecting a cell re-evaluates its recipe, so the button state matches the inventory at
        /// that moment.
        /// </summary>
        public void Craft_Cell(int i)
        {
            crf_index = i;
            Craft_Refresh_Accent();
            DisplayCraftInformation();
        }

        /// <summary>
        /// Fills the detail panel for the selected recipe and decides canCraft. Missing resources
        /// or a missing nearby workbench, bonfire or stove make it false. The button then shows one
        /// of four states: craft, ad craft with charges left, cooldown seconds, or disabled when
        /// the inventory has no free space.
        /// </summary>
        void DisplayCraftInformation()
        {
            t_crf_bench.enabled = false;
            t_crf_fire.enabled = false;
            t_crf_stove.enabled = false;
            t_crf_space_inv.enabled = false;
            b_craft_item.enabled = true;


            bool invHasSpace;
            if (Inventory.Instance.GetFreeSpace() > 0)
            {
                invHasSpace = true;
            }
            else
            {
                invHasSpace = false;
            }


            if (crf_index != -1)
            {
                canCraft = true;
                craftItemImage.enabled = true;
                craftItemImage.sprite = ItemManager.Instance.GetItemInfo(CraftManager.Instance.recipes[recipe_id[crf_index]].itemType).sprite;
                for (int i = 0; i < CraftManager.Instance.recipes[recipe_id[crf_index]].resources.Count; i++)
                {
                    // Needed and owned counts are read for each resource; recipes use up to three,
                    // the size of the resource cell arrays.
                    int needCount = CraftManager.Instance.recipes[recipe_id[crf_index]].count[i];
                    int haveCount = Inventory.Instance.ItemCount(CraftManager.Instance.recipes[recipe_id[crf_index]].resources[i]);
                    resourceImage[i].sprite = ItemManager.Instance.GetItemInfo(CraftManager.Instance.recipes[recipe_id[crf_index]].resources[i]).sprite;
                    if (haveCount >= needCount)
                    {
                        resourceText[i].text = haveCount.ToString() + "/" + needCount.ToString();
                    }
                    else
                    {
                        // Rich text paints the owned count red when short, for example 2 owned of
                        // 5 needed shows a red 2 followed by /5.
                        resourceText[i].text = "<Color=#F00000FF>" + haveCount.ToString() + "</color>/" + needCount.ToString();
                        canCraft = false;
                    }
                }

                // Station checks run only when there is free space, since without space the button
                // is disabled anyway and the space warning is shown instead.
                if (CraftManager.Instance.recipes[recipe_id[crf_index]].recipeDemand != RecipeDemand.None && invHasSpace)
                {
                    if (CraftManager.Instance.recipes[recipe_id[crf_index]].recipeDemand == RecipeDemand.Workbench && !player.near_workbench)
                    {
                        canCraft = false;
                        t_crf_bench.enabled = true;
                    }
                    if (CraftManager.Instance.recipes[recipe_id[crf_index]].recipeDemand == RecipeDemand.Bonfire && !player.near_fire)
                    {
                        canCraft = false;
                        t_crf_fire.enabled = true;
                    }
                    if (CraftManager.Instance.recipes[recipe_id[crf_index]].recipeDemand == RecipeDemand.Stove && !player.near_stove)
                    {
                        canCraft = false;
                        t_crf_stove.enabled = true;
                    }
                }

                ResImagePos(CraftManager.Instance.recipes[recipe_id[crf_index]].resources.Count);
                b_craft_item.gameObject.SetActive(true);
                if (invHasSpace)
                {
                    if (canCraft)
                    {
                        b_craft_item.image.sprite = s_craft_item[0];
                        t_craft_item.rectTransform.localPosition = Vector3.zero;
                        t_craft_item.alignment = TextAnchor.MiddleCenter;

                        // The label comes from the Translation component on the text, indexed by
                        // the current language.
                        t_craft_item.text = (t_craft_item.GetComponent<Translation>().translations[(int)LocalizationManager.Instance.language]);
                    }

                    else if (crf_rew_count > 0)
                    {
                        b_craft_item.image.sprite = s_craft_item[1];
                        t_craft_item.rectTransform.localPosition = new Vector3(10f, 0, 0);
                        t_craft_item.alignment = TextAnchor.MiddleLeft;
                        
                        // Appends the remaining ad-backed charges, for example "(2)".
                        t_craft_item.text = (t_craft_item.GetComponent<Translation>().translations[(int)LocalizationManager.Instance.language] + "(" + crf_rew_count.ToString() + ")");
                    }
                    else
                    {
                        b_craft_item.image.sprite = s_craft_item[2];
                        t_craft_item.rectTransform.localPosition = new Vector3(10f, 0, 0);
                        t_craft_item.alignment = TextAnchor.MiddleLeft;
                        
                        // Whole seconds left on the reward cooldown; IRewTimer keeps this label
                        // updated while it runs.
                        int i= (int)crf_rew_timer;
                        string str;
                        if (LocalizationManager.Instance.language == ELang.Russian)
                        {
                            str = "сек";
                        }
                        else
                        {
                            str = "sec";
                        }

                        t_craft_item.text = (t_craft_item.GetComponent<Translation>().translations[(int)LocalizationManager.Instance.language] + "(" + i.ToString() + str + ")");
                    }
                    
                }
                else
                {
                    t_crf_space_inv.enabled = true;
                    b_craft_item.image.sprite = s_craft_item[2];
                    t_craft_item.rectTransform.localPosition = Vector3.zero;
                    t_craft_item.alignment = TextAnchor.MiddleCenter;
                    b_craft_item.enabled = false;

                    t_craft_item.text = (t_craft_item.GetComponent<Translation>().translations[(int)LocalizationManager.Instance.language]);
                }

            }
            else
            {
                canCraft = false;
                craftItemImage.enabled = false;
                // -1 hides all three resource cells.
                ResImagePos(-1);
                craftItemText.text = string.Empty;
                b_craft_item.gameObject.SetActive(false);
            }

            
        }

        /// <summary>
        /// Shows and positions one, two or three resource cells; -1 hides them all, and any other
        /// value leaves the cells as they were.
        /// </summary>
        void ResImagePos(int i)
        {
            if (i == 1)
            {
                resourceCell[0].gameObject.SetActive(true);
                resourceCell[0].localPosition = respos1;
                resourceCell[1].gameObject.SetActive(false);
                resourceCell[2].gameObject.SetActive(false);
            }
            else if (i == 2)
            {
                resourceCell[0].gameObject.SetActive(true);
                resourceCell[1].gameObject.SetActive(true);
                resourceCell[0].localPosition = respos2[0];
                resourceCell[1].localPosition = respos2[1];
                resourceCell[2].gameObject.SetActive(false);
            }
            else if (i == 3)
            {
                resourceCell[0].gameObject.SetActive(true);
                resourceCell[1].gameObject.SetActive(true);
                resourceCell[2].gameObject.SetActive(true);
                resourceCell[0].localPosition = respos3[0];
                resourceCell[1].localPosition = respos3[1];
                resourceCell[2].localPosition = respos3[2];
            }
            else if (i == -1)
            {
                resourceCell[0].gameObject.SetActive(false);
                resourceCell[1].gameObject.SetActive(false);
                resourceCell[2].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Clears highlights on the filled cells and lights the selected one; only cells 0 to 15
        /// can be highlighted.
        /// </summary>
        public void Craft_Refresh_Accent()
        {
            for (int i = 0; i < rec_count; i++)
            {
                crf_accent[i].gameObject.SetActive(false);
            }
            if (crf_index >= 0 && crf_index < 16)
            {
                crf_accent[crf_index].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// A craftable recipe runs the normal craft. Otherwise, with charges left, the item is
        /// crafted after RewarderAd returns true, and nothing happens when it returns false.
        /// </summary>
        public void CraftItem()
        {
            if (canCraft)
            {
                StartCoroutine(ICraft(canCraft));
            }
            else if(crf_rew_count>0)
            {
                if (AdsManager.Instance.RewarderAd())
                {
                    StartCoroutine(ICraft(canCraft));
                }
            }
        }

        /// <summary>
        /// Runs after each craft: plays the sound, re-evaluates the recipe against the new
        /// inventory and updates that cell's owned count.
        /// </summary>
        public void Craft()
        {
            auSource.PlayOneShot(auClip_craft);
            DisplayCraftInformation();
            int itemCount = Inventory.Instance.ItemCount(CraftManager.Instance.recipes[recipe_id[crf_index]].itemType);
            crf_inv_count[crf_index].gameObject.SetActive(true);
            crf_inv_count[crf_index].text = itemCount.ToString();
        }

        /// <summary>
        /// Shows a progress bar that waits 0.1 s, fills over about one real second and holds 100%
        /// for 0.25 s, then grants the item. When rew is true the recipe is crafted through
        /// CraftManager.CraftItem. When it is false the item is added through Inventory.AddItem
        /// alone, one charge is spent and the 60-second reward countdown is set.
        /// </summary>
        IEnumerator ICraft(bool rew)
        {
            i_crf_ray_target.gameObject.SetActive(true);
            i_crf_bar_bg.gameObject.SetActive(true);
            i_crf_bar.fillAmount = 0f;
            t_crf_bar_percent.text = "0%";
            yield return new WaitForSecondsRealtime(0.1f);
            // Steps by unscaled frame time so the bar fills while the craft screen has time
            // stopped.
            for (float f = 0; f < 1f; f += Time.unscaledDeltaTime)
            {
                t_crf_bar_percent.text = ((int)(f * 100f)).ToString() + "%";
                i_crf_bar.fillAmount = f;
                yield return null;
            }
            t_crf_bar_percent.text = "100%";
            yield return new WaitForSecondsRealtime(0.25f);
            i_crf_ray_target.gameObject.SetActive(false);
            i_crf_bar_bg.gameObject.SetActive(false);
            if (!rew)
            {
                Inventory.Instance.AddItem(CraftManager.Instance.recipes[recipe_id[crf_index]].itemType, 1);
                crf_rew_count--;
                // Setting 60 also restarts a countdown already in progress, since IRewTimer reads
                // this field each second.
                crf_rew_timer = 60;
                if (!isIRewTimer)
                {
                    StartCoroutine(IRewTimer());
                }
            }
            else
            {
                CraftManager.Instance.CraftItem(CraftManager.Instance.recipes[recipe_id[crf_index]], 1);
            }
            Craft();

        }

        /// <summary>
        /// Counts crf_rew_timer down one per real second; 60 gives 60 waits. At zero it restores
        /// one charge and redraws the panel. Trace: two charges, two ad crafts leave 0 and the
        /// countdown runs; after 60 s there is 1, the check below starts a fresh 60 s, and after
        /// that there are 2 and it stops.
        /// </summary>
        IEnumerator IRewTimer()
        {
            isIRewTimer = true;
            do
            {
                crf_rew_timer-=1;
                int f = (int)crf_rew_timer;

                string str;
                if (LocalizationManager.Instance.language== ELang.Russian)
                {
                    str = "сек";
                }
                else
                {
                    str = "sec";
                }
                // The button text is overwritten only in the cooldown state, with no charges left
                // and the recipe not craftable.
                if (crf_rew_count < 1 && !canCraft)
                {
                    t_craft_item.text = (t_craft_item.GetComponent<Translation>().translations[(int)LocalizationManager.Instance.language] + "(" + f.ToString() + str +")");
                }
                
                yield return new WaitForSecondsRealtime(1);
            }
            while (crf_rew_timer > 0f);
            crf_rew_count++;
            DisplayCraftInformation();
            isIRewTimer = false;
            // Restarting only when the count is exactly 1 keeps charges from climbing past 2.
            if(crf_rew_count == 1)
            {
                if (!isIRewTimer)
                {
                    crf_rew_timer = 60;
                    StartCoroutine(IRewTimer());
                }
            }
        }
        #endregion

        #region Map
        /// <summary>
        /// Toggles the map; opening stops time, hides the HUD and places markers, while closing
        /// destroys every tracker marker and empties both lists so the next open starts fresh.
        /// </summary>
        public void B_Map_Canv()
        {
            if (!map_canvas.enabled)
            {
                Time.timeScale = 0f;
                map_canvas.enabled = true;
                GameCanvas(false);
                RefreshMap();
                for (int i=0;i<tweens_map.Length;i++)
                {
                    tweens_map[i].Tween();
                }
            }
            else
            {
                Time.timeScale = 1f;
                map_canvas.enabled = false;
                GameCanvas(true);
                for (int i = 0; i < trackerMarkers.Count; i++)
                {
                    Destroy(trackerMarkers[i].gameObject);
                }
                trackerMarkers.Clear();
                trackers.Clear();
            }
        }

        void RefreshMap()
        {
            // Map units are world X and Z divided by 2; a player at x 100, z -40 appears at (50,
            // -20).
            i_player.rectTransform.localPosition = new Vector3(player.transform.position.x / 2f, player.transform.position.z / 2f, 0);
            // Negating the yaw turns the marker the same way on screen, because a positive UI Z
            // rotation turns counter-clockwise while a positive world Y rotation turns clockwise
            // seen from above.
            i_player.rectTransform.localRotation = Quaternion.Euler(0, 0, -player.transform.rotation.eulerAngles.y);

            // Collects every active Tracker in the scene at the moment the map opens; trackers
            // spawned later appear only after reopening.
            trackers.AddRange(FindObjectsOfType<Tracker>());
            for (int i = 0; i < trackers.Count; i++)
            {
                trackerMarkers.Add(Instantiate(i_tracker, i_map.rectTransform.localPosition, i_map.rectTransform.localRotation, i_map.rectTransform));
                // Tracker markers use the player marker's scale: world X and Z divided by 2.
                trackerMarkers[trackerMarkers.Count - 1].rectTransform.localPosition = new Vector3(trackers[i].transform.position.x / 2f, trackers[i].transform.position.z / 2f, 0);
                Color c = trackers[i].color;
                c.a = 255;
                trackerMarkers[trackerMarkers.Count - 1].color = c;
                // A tracker without a sprite keeps the i_tracker image's sprite.
                if (trackers[i].sprite != null)
                {
                    trackerMarkers[trackerMarkers.Count - 1].sprite = trackers[i].sprite;
                }
            }
        }
        #endregion
        #region Shop

        /// <summary>
        /// Toggles the shop; opening builds one description per offer for four offers. Starting
        /// from a null string is fine, since C# concatenation treats null as empty.
        /// </summary>
        public void ShopCanvas()
        {
            if (!shop_canvas.enabled)
            {
                
                GameCanvas(false);
                Time.timeScale = 0f;
                shop_canvas.enabled = true;
                string[] str = new string[4];

                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < ShopManager.Instance.merches[i].itemType.Length; j++)
                    {
                        // Quantities above 1 get a count prefix, so counts 3 and 1 for two items
                        // read as "3 " plus the first name, a line break, then the second name
                        // alone.
                        if (ShopManager.Instance.merches[i].count[j] > 1)
                        {
                            str[i] += ShopManager.Instance.merches[i].count[j].ToString() + " ";
                        }
                        // The localized name is used when lname has an entry for the current
                        // language index; otherwise the plain name is shown.
                        if (ItemManager.Instance.GetItemInfo(ShopManager.Instance.merches[i].itemType[j]).lname.Length> (int)LocalizationManager.Instance.language)
                        {
                            str[i] += ItemManager.Instance.GetItemInfo(ShopManager.Instance.merches[i].itemType[j]).lname[(int)LocalizationManager.Instance.language];
                        }
                        else
                        {
                            str[i] += ItemManager.Instance.GetItemInfo(ShopManager.Instance.merches[i].itemType[j]).name;
                        }
                        if (j != ShopManager.Instance.merches[i].itemType.Length - 1)
                        {
                            str[i] += "\n";
                        }
                    }
                    shop_count[i].text = str[i];
                }
                for (int i=0;i<tweens_shop.Length;i++)
                {
                    tweens_shop[i].Tween();
                }
            }
            else
            {
                Time.timeScale = 1f;
                shop_canvas.enabled = false;
                GameCanvas(true);
            }
        }

        /// <summary>
        /// Works only with no cooldown running; it buys the offer, starts a 120-second realtime
        /// cooldown and closes the shop through the toggle.
        /// </summary>
        public void BuyInShop(int inx)
        {
            if (shopFreeCD == 0)
            {
                ShopManager.Instance.BuyMerch(inx);
                
                shopFreeCD = 120;
                StartCoroutine(IShopFreeCD());
                ShopCanvas();
            }
        }

        /// <summary>
        /// Marks all four buy buttons busy with a seconds label, counts 120 real seconds down to
        /// exactly 0, then restores the normal sprite. It ends with shopFreeCD at 0, which
        /// re-enables BuyInShop.
        /// </summary>
        IEnumerator IShopFreeCD()
        {
            for (int i = 0; i < 4; i++)
            {
                shop_buy[i].sprite = shop_buy_sprites[1];
                shop_buy_text[i].text = shopFreeCD.ToString()+" sec";
            }
            for (int i = 0; i < 120; i++)
            {
                yield return new WaitForSecondsRealtime(1f);
                shopFreeCD -= 1;

                for (int j = 0; j < 4; j++)
                {
                    shop_buy_text[j].text = shopFreeCD.ToString() + " sec";
                }
            }
            for (int i = 0; i < 4; i++)
            {
                shop_buy[i].sprite = shop_buy_sprites[0];
                // Each button's label is restored in the current language.
                shop_buy_text[i].GetComponent<Translation>().SetTranslation(LocalizationManager.Instance.language);
            }
        }
        #endregion
        #region StarterPacks

        /// <summary>
        /// Same description building as the shop, but for two starter packs; opening also sets
        /// AdsManager.wasStrPack.
        /// </summary>
        public void StarterPacksCanvas()
        {
            if(!starterPack_canvas.enabled)
            {
                AdsManager.Instance.wasStrPack = true;
                GameCanvas(false);
                Time.timeScale = 0f;
                starterPack_canvas.enabled = true;
                string[] str = new string[2];

                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < ShopManager.Instance.starterPacks[i].itemType.Length; j++)
                    {
                        if(ShopManager.Instance.starterPacks[i].count[j]>1)
                        {
                            str[i] += ShopManager.Instance.starterPacks[i].count[j].ToString() + " ";
                        }
                        if (ItemManager.Instance.GetItemInfo(ShopManager.Instance.starterPacks[i].itemType[j]).lname.Length> (int)LocalizationManager.Instance.language)
                        {
                            str[i] += ItemManager.Instance.GetItemInfo(ShopManager.Instance.starterPacks[i].itemType[j]).lname[(int)LocalizationManager.Instance.language];
                        }
                        else
                        {
                            str[i] += ItemManager.Instance.GetItemInfo(ShopManager.Instance.starterPacks[i].itemType[j]).name;
                        }
                        if (j != ShopManager.Instance.starterPacks[i].itemType.Length-1)
                        {
                            str[i] += "\n";
                        }
                    }
                    t_starter[i].text = str[i];
                }
                for (int i = 0; i < tweens_starter.Length; i++)
                {
                    tweens_starter[i].Tween();
                }
            }
            else
            {
                Time.timeScale = 1f;
                starterPack_canvas.enabled = false;
                GameCanvas(true);
            }
        }

        public void BuyStarterPack(int i)
        {
            // Buys the pack, then closes the screen through the toggle.
            ShopManager.Instance.BuyStarterPack(i);
            StarterPacksCanvas();
        }
        #endregion
        #region Load

        /// <summary>
        /// Toggles the load screen; opening looks up each of the three current load indices in
        /// AirplaneManager.loadType for its icon and count, so current_loads needs three valid
        /// indices.
        /// </summary>
        public void LoadCanvas()
        {
            if (!load_canvas.enabled)
            {
                int[] _loads = AirplaneManager.Instance.current_loads;

                GameCanvas(false);
                Time.timeScale = 0f;
                load_canvas.enabled = true;
                for (int i = 0; i < 3; i++)
                {
                    i_load_icon[i].sprite = ItemManager.Instance.GetItemInfo(AirplaneManager.Instance.loadType[_loads[i]].itemType).sprite;
                    t_load_count[i].text = AirplaneManager.Instance.loadType[_loads[i]].count.ToString();
                    
                }

                for (int i = 0; i < tweens_load.Length; i++)
                {
                    tweens_load[i].Tween();
                }

            }
            else
            {
                load_canvas.enabled = false;
                GameCanvas(true);
                Time.timeScale = 1f;
            }
        }

        public void TakeLoads()
        {
            // Adds the loads, then closes the screen through the toggle.
            AirplaneManager.Instance.AddLoads();
            LoadCanvas();
        }

        #endregion
        #region Task

        /// <summary>
        /// Toggles the task list; opening stops time and shows the non-daily tasks first. Unlike
        /// most screens, the HUD isn't hidden here.
        /// </summary>
        public void TaskCanvas()
        {
            if (!task_canvas.enabled)
            {
                Time.timeScale = 0f;
                task_canvas.enabled = true;
                TaskRefresh(false);

                for(int i=0;i<tweens_tasks.Length;i++)
                {
                    tweens_tasks[i].Tween();
                }
            }
            else
            {
                Time.timeScale = 1f;
                task_canvas.enabled = false;
            }
            
        }

        

        public void TaskDaily(bool b)
        {
            TaskRefresh(b);
            
        }

        /// <summary>
        /// Rebuilds the task list for daily tasks when b is true, otherwise for the rest, and swaps
        /// the two tab sprites. Old panels are destroyed first so the list never doubles.
        /// </summary>
        public void TaskRefresh(bool b)
        {
            if (!b)
            {
                b_daily_im.sprite = b_disactive;
                b_ndaily_im.sprite = b_active;
            }
            else
            {
                b_daily_im.sprite = b_active;
                b_ndaily_im.sprite = b_disactive;
            }
            if (current_tasks.Count != 0)
            {
                for (int i = 0; i < current_tasks.Count; i++)
                {
                    Destroy(current_tasks[i].gameObject);
                }
                current_tasks.Clear();
            }

            List<int> l = new List<int>();
            for (int i = 0; i < TaskManager.Instance.taskList.Count; i++)
            { 
                if (b == TaskManager.Instance.taskList[i].dailyTask)
                {
                    l.Add(i);
                }
            }

            // Content height is 102 per task, so 5 tasks give 510; this keeps scrolling in step
            // with the panel spacing below.
            task_content.sizeDelta = new Vector2(task_content.rect.width, l.Count * 102);

            for (int i=0;i<l.Count;i++)
            {
                TaskPanel tp = Instantiate(taskPanel_prefab, task_content);
                // Only the first 10 panels tween in, each with its own index.
                if (i < 10) { tp.Tween(i); }
                current_tasks.Add(tp);
                // Each panel sits 102 units below the previous one, starting at the anchor's rect
                // y.
                tp.transform.localPosition = new Vector3(tp.transform.localPosition.x, task_content_anchor.rect.y - 102*i, tp.transform.localPosition.z);
                tp.description.text = TaskManager.Instance.taskList[l[i]].lname[(int)LocalizationManager.Instance.language];
                int rew = TaskManager.Instance.taskList[l[i]].rewardItems.Count;

                tp.rewardImage[1].gameObject.SetActive(false);
                tp.rewardImage[2].gameObject.SetActive(false);

                if (TaskManager.Instance.taskList[l[i]].IsCompleted())
                {
                    tp.isCompleImage.sprite = task_complete_sprite;
                }
                else
                {
                    tp.isCompleImage.sprite = task_notcomplete_sprite;
                }

                // Slot 0 always shows the exp reward; only the first two reward items get slots 1
                // and 2.
                tp.rewardText[0].text = "x" + TaskManager.Instance.taskList[l[i]].rewardExp.ToString();
                // Layout by item count: none centers exp at y 0, one puts exp at 15 and the item
                // at -15, and two stack them at 26, 0 and -26.
                if (rew==0)
                {
                    tp.rewardImage[0].rectTransform.localPosition = new Vector3(tp.rewardImage[0].rectTransform.localPosition.x, 0f, 0f);
                }
                if (rew>0)
                {
                    tp.rewardImage[1].gameObject.SetActive(true);
                    tp.rewardImage[0].rectTransform.localPosition = new Vector3(tp.rewardImage[0].rectTransform.localPosition.x, 15f, 0f);
                    tp.rewardImage[1].rectTransform.localPosition = new Vector3(tp.rewardImage[0].rectTransform.localPosition.x, -15f, 0f);
                    tp.rewardText[1].text = "x" + TaskManager.Instance.taskList[l[i]].rewardItems[0].count.ToString();
                    tp.rewardImage[1].sprite = ItemManager.Instance.GetItemInfo(TaskManager.Instance.taskList[l[i]].rewardItems[0].itemType).sprite;
                }
                if (rew > 1)
                {
                    tp.rewardImage[2].gameObject.SetActive(true);
                    tp.rewardImage[0].rectTransform.localPosition = new Vector3(tp.rewardImage[0].rectTransform.localPosition.x, 26f, 0f);
                    tp.rewardImage[1].rectTransform.localPosition = new Vector3(tp.rewardImage[0].rectTransform.localPosition.x, 0f, 0f);
                    tp.rewardImage[2].rectTransform.localPosition = new Vector3(tp.rewardImage[0].rectTransform.localPosition.x, -26f, 0f);
                    tp.rewardText[2].text = "x" + TaskManager.Instance.taskList[l[i]].rewardItems[1].count.ToString();
                    tp.rewardImage[2].sprite = ItemManager.Instance.GetItemInfo(TaskManager.Instance.taskList[l[i]].rewardItems[1].itemType).sprite;
                }
            }
        }
        #endregion

        #region PetShop

        /// <summary>
        /// Toggles the pet shop; time keeps running and the HUD stays shown.
        /// </summary>
        public void PetShopCanvas()
        {
            if (!petShop_canvas.enabled)
            {
                petShop_canvas.enabled = true;
                PetShopRefresh();
            }
            else
            {
                petShop_canvas.enabled = false;
            }
        }

        /// <summary>
        /// Fills four pet cells from PetManager. Free pets get the buy sprite and price text; other
        /// pets get the locked sprite, a disabled button and the lock text.
        /// </summary>
        void PetShopRefresh()
        {
            for (int i=0;i<4;i++)
            {
                pet_image[i].sprite = PetManager.Instance.petCells[i].icon;
                pet_name[i].text = PetManager.Instance.petCells[i].lname[(int)LocalizationManager.Instance.language];
                if (PetManager.Instance.petCells[i].forFree)
                {
                    pet_buy_button[i].image.sprite = pet_buy_sprites[0];
                    pet_buy_text[i].enabled = true;
                }
                else
                {
                    pet_buy_button[i].image.sprite = pet_buy_sprites[1];
                    pet_buy_button[i].enabled = false;
                    pet_lock_text[i].enabled = true;
                }
            }
        }

        /// <summary>
        /// Only after RewarderAd returns true: closes the pet shop, then hands the index to
        /// PetManager.BuyPet.
        /// </summary>
        public void BuyPet(int index)
        {
            if (AdsManager.Instance.RewarderAd())
            {
                PetShopCanvas();
                PetManager.Instance.BuyPet(index);
            }
        }
        #endregion


        #region Ads
        /// <summary>
        /// Toggles a test panel that stops time and shows the message plus seconds since the last
        /// ad and the last rewarded ad, floored to whole seconds.
        /// </summary>
        public void AdsCanvas(string s)
        {
            if (!adsCanvas.enabled)
            {
                Time.timeScale = 0f;
                adsCanvas.enabled = true;
                adsText.text = s;
                adTimeText.text = "last ad: "+ Mathf.Floor(AdsManager.Instance.lastAds)+"sec";
                rewardTimeText.text = "last reward: "+ Mathf.Floor(AdsManager.Instance.lastRewardAds)+"sec";
            }
            else
            {
                Time.timeScale = 1f;
                adsCanvas.enabled = false;
            }
        }
        #endregion


        #region testing
        public void SliderHp()
        {
            // Passes the slider value straight to ChangeHp.
            GameManager.Instance.player.ChangeHp(sliderhp.value);
        }

        public void SetLanguage(int l)
        {
            LocalizationManager.Instance.ChangeLanguage(l);
        }

        public void SetSunny()
        {
            WorldManager.Instance.weather.SetSunny();
        }
        public void SetFog()
        {
            WorldManager.Instance.weather.SetFog();
        }
        public void SetDust()
        {
            WorldManager.Instance.weather.SetDust();
        }
        /// <summary>
        /// Equips the bare hand, then toggles the inventory.
        /// </summary>
        public void SetHand()
        {
            WeaponManager.Instance.SelectWeapon(ItemType.TOOL_HAND);
            B_Inventory();
        }
        #endregion
    }
}
