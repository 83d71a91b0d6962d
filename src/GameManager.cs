/*
 * Starts a scene either as a fresh game with the tutorial or from a save kept in PlayerPrefs,
 * writes that save, and stops time when the player loses. Save puts each kind of state under its
 * own key, and Load reads the same keys back: a list of objects becomes an array of per-object
 * JSON strings wrapped by JsonHelper. Load first clears the scene's matching objects, then
 * instantiates a prefab for each saved record and hands the record to SetData, then restores the
 * inventory, tasks, player, clock and felled trees. Start calls player.Init before taking either
 * path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    /// <summary>
    /// Starts a new or a saved game, saves it, and ends it when the player loses.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; the other managers reach the game only through Instance, so it is
        /// null until this object's Awake has run.
        /// </summary>
        private static GameManager instance;
        public static GameManager Instance
        {
            get
            {
                return instance;
            }
        }

        public Player player;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // A restart comes from the lose or pause screen, where time is stopped.
            Time.timeScale = 1;
            // Runs on both paths, so Load and FirstInit both find the player already initialised.
            player.Init();
            // "m" is 1 when the game is continued, and a save must exist to continue it.
            if (PlayerPrefs.GetInt("m") == 1 && PlayerPrefs.GetInt("wassave") == 1)
            {
                // Runs before GUIManager.Init below, so the GUI is set up after the restored
                // inventory, player and tasks are in place.
                Load();
            }
            else
            {
                // Reached when either key is unset (GetInt gives 0 for a missing key) or not 1,
                // for example when continuing with no save written yet.
                player.FirstInit();
                GUIManager.Instance.StartTutorial();
            }
            GUIManager.Instance.Init();
            Analytics.Instance.SendAnalyticsMessage(AEventType.Start_Game);
        }

        public void Lose()
        {
            // RewardContinue starts time again.
            Time.timeScale = 0;
            // A timeScale of 0 also freezes the airplane's WaitForSeconds timer and the
            // WorldManager clock, because that clock counts scaled deltaTime.
            GUIManager.Instance.LoseCanv();
            Analytics.Instance.SendAnalyticsMessage(AEventType.Lose);
        }

        #region Save
        /// <summary>
        /// Item and mob data objects are reused by GetData, so each one is written out at once.
        /// </summary>
        public void Save()
        {
            // The player is one object written directly; the lists below are instead arrays of
            // JSON strings, so each record is its own JSON text nested inside the wrapped array.
            PlayerPrefs.SetString("player", JsonUtility.ToJson(player.GetData()));
            // Inventory cells go into the wrapped array as objects, not as strings, and Load reads
            // them back with JsonHelper.FromJson<InventoryCell>.
            PlayerPrefs.SetString("inventory", JsonHelper.ToJson(Inventory.Instance.items.ToArray(), false));

            List<string> items = new List<string>();
            // FindObjectsOfType returns only active objects, so an inactive item is neither saved
            // here nor destroyed by Load's cleanup.
            foreach (Item item in FindObjectsOfType<Item>())
            {
                // Trees answer null; ResourceManager keeps them.
                ItemData itemData = item.GetData();
                if (itemData != null)
                {
                    items.Add(JsonUtility.ToJson(itemData));
                }
            }
            PlayerPrefs.SetString("items", JsonHelper.ToJson(items.ToArray(), false));

            List<string> mobs = new List<string>();
            foreach (Mobs mob in FindObjectsOfType<Mobs>())
            {
                // Dead mobs are left out, so they do not come back on load.
                if (mob.IsAlive())
                {
                    mobs.Add(JsonUtility.ToJson(mob.GetData()));
                }
            }
            PlayerPrefs.SetString("mobs", JsonHelper.ToJson(mobs.ToArray(), false));

            List<string> chests = new List<string>();
            foreach (Chest chest in FindObjectsOfType<Chest>())
            {
                chests.Add(JsonUtility.ToJson(chest.GetData()));
            }
            PlayerPrefs.SetString("chests", JsonHelper.ToJson(chests.ToArray(), false));

            List<string> gardens = new List<string>();
            foreach (GardenBed gardenBed in FindObjectsOfType<GardenBed>())
            {
                gardens.Add(JsonUtility.ToJson(gardenBed.GetData()));
            }
            PlayerPrefs.SetString("gardens", JsonHelper.ToJson(gardens.ToArray(), false));

            List<string> pets = new List<string>();
            foreach (Pet pet in FindObjectsOfType<Pet>())
            {
                pets.Add(JsonUtility.ToJson(pet.GetData()));
            }
            PlayerPrefs.SetString("pets", JsonHelper.ToJson(pets.ToArray(), false));

            List<string> tasks = new List<string>();
            // Tasks are saved in taskList order and restored by index, so both lists must keep the
            // same order between saving and loading.
            for (int i = 0; i < TaskManager.Instance.taskList.Count; i++)
            {
                tasks.Add(JsonUtility.ToJson(TaskManager.Instance.taskList[i].GetData()));
            }
            PlayerPrefs.SetString("tasks", JsonHelper.ToJson(tasks.ToArray(), false));

            PlayerPrefs.SetString("time", JsonUtility.ToJson(WorldManager.Instance.time));
            PlayerPrefs.SetString("trees", JsonHelper.ToJson(ResourceManager.Instance.felledTrees.ToArray(), false));
            // Written last, so Start can continue a game only after a Save has run through every
            // key above.
            PlayerPrefs.SetInt("wassave", 1);
        }

        /// <summary>
        /// The scene's own world items, mobs, chests, garden beds and pets make way for the saved
        /// ones; trees stay and the felled ones are removed again.
        /// </summary>
        void Load()
        {
            foreach (Item item in FindObjectsOfType<Item>())
            {
                // Trees stay because they are found by index in ResourceManager.trees; felled ones
                // are removed at the end instead.
                if (!(item is Tree))
                {
                    // Destroy takes effect at the end of the frame, but the objects were all found
                    // before any saved ones are instantiated, so the new copies are never
                    // destroyed here.
                    Destroy(item.gameObject);
                }
            }
            foreach (Mobs mob in FindObjectsOfType<Mobs>())
            {
                Destroy(mob.gameObject);
            }
            foreach (Chest chest in FindObjectsOfType<Chest>())
            {
                Destroy(chest.gameObject);
            }
            foreach (GardenBed gardenBed in FindObjectsOfType<GardenBed>())
            {
                Destroy(gardenBed.gameObject);
            }
            foreach (Pet pet in FindObjectsOfType<Pet>())
            {
                // Removed from the player's list first, so the list does not keep pets that are
                // about to be destroyed.
                player.pets.Remove(pet);
                Destroy(pet.gameObject);
            }

            // Each string is one record's JSON, parsed a second time into its own data type.
            foreach (string s in JsonHelper.FromJson<string>(PlayerPrefs.GetString("items")))
            {
                ItemData itemData = JsonUtility.FromJson<ItemData>(s);
                // The prefab is chosen by the saved item type and placed at the saved position and
                // rotation before SetData runs.
                GameObject go = Instantiate(ItemManager.Instance.GetItemInfo(itemData.itemType).prefab, itemData.position, itemData.rotation);
                go.GetComponent<Item>().SetData(itemData);
            }
            foreach (string s in JsonHelper.FromJson<string>(PlayerPrefs.GetString("mobs")))
            {
                MobData mobData = JsonUtility.FromJson<MobData>(s);
                GameObject go = Instantiate(MobManager.Instance.GetMobInfo(mobData.mobType).prefab, mobData.position, mobData.rotation);
                go.GetComponent<Mobs>().SetData(mobData);
            }
            foreach (string s in JsonHelper.FromJson<string>(PlayerPrefs.GetString("chests")))
            {
                GameObject go = Instantiate(ItemManager.Instance.GetItemInfo(ItemType.BUILD_CHEST).prefab);
                go.GetComponent<Chest>().SetData(JsonUtility.FromJson<ChestData>(s));
            }
            foreach (string s in JsonHelper.FromJson<string>(PlayerPrefs.GetString("gardens")))
            {
                GameObject go = Instantiate(ItemManager.Instance.GetItemInfo(ItemType.BUILD_GARDEN).prefab);
                go.GetComponent<GardenBed>().SetData(JsonUtility.FromJson<GardenData>(s));
            }
            foreach (string s in JsonHelper.FromJson<string>(PlayerPrefs.GetString("pets")))
            {
                PetData petData = JsonUtility.FromJson<PetData>(s);
                GameObject go = Instantiate(PetManager.Instance.GetPetPrefab(petData.petType));
                go.GetComponent<Pet>().SetData(petData);
            }

            // Replaces the whole list rather than adding to the scene's starting inventory.
            Inventory.Instance.items = new List<InventoryCell>(JsonHelper.FromJson<InventoryCell>(PlayerPrefs.GetString("inventory")));
            string[] tasks = JsonHelper.FromJson<string>(PlayerPrefs.GetString("tasks"));
            for (int i = 0; i < tasks.Length; i++)
            {
                // A saved array longer than taskList makes this index run past the list and throw.
                TaskManager.Instance.taskList[i].SetData(JsonUtility.FromJson<TaskData>(tasks[i]));
            }
            player.SetData(JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("player")));
            WorldManager.Instance.SetTime(JsonUtility.FromJson<WorldTime>(PlayerPrefs.GetString("time")));

            // Each saved index is recorded again in felledTrees, which starts empty in the scene,
            // so the next Save keeps it; saved [3, 7] gives felledTrees [3, 7] and destroys
            // trees[3] and trees[7].
            foreach (int id in JsonHelper.FromJson<int>(PlayerPrefs.GetString("trees")))
            {
                ResourceManager.Instance.RemoveTreeInIndex(id);
                // The id indexes trees as ordered in the scene, so it names the same tree only
                // while that list keeps its order.
                Destroy(ResourceManager.Instance.trees[id].gameObject);
            }
        }
        #endregion
    }
}
