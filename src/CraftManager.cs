using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    /// <summary>
    /// What a recipe makes and takes. recipeDemand None needs no station; taskType Null sends no
    /// task.
    /// </summary>
    [System.Serializable]
    public class Recipe
    {
        public RecipeType recipeType;
        public ItemType itemType;
        public List<ItemType> resources;
        public List<int> count;
        public RecipeDemand recipeDemand;
        public TaskType taskType;
    }

    /// <summary>
    /// Holds the recipes, crafts them, and places build items while building.
    /// </summary>
    public class CraftManager : MonoBehaviour
    {
        private static CraftManager instance;
        public static CraftManager Instance
        {
            get
            {
                return instance;
            }
        }

        public List<Recipe> recipes;
        public ItemType current_build;
        bool buildMod;

        void Awake()
        {
            instance = this;
        }

        public void CraftItem(Recipe recipe, int count)
        {
            for (int i = 0; i < recipe.resources.Count; i++)
            {
                Inventory.Instance.RemoveItem(recipe.resources[i], recipe.count[i] * count);
            }
            Inventory.Instance.AddItem(recipe.itemType, count);
            TaskManager.Instance.SendTask(recipe.taskType, count);
        }

        public void BuildMod(BuildType buildType, ItemType itemType)
        {
            current_build = itemType;
            buildMod = true;
        }

        public void StopBuildMod()
        {
            buildMod = false;
        }

        /// <summary>
        /// Places the build item in the one-unit grid cell in front of the aimed face of the ground
        /// or a build, up to 5 units away.
        /// </summary>
        public void Build()
        {
            if (buildMod && Inventory.Instance.ItemCount(current_build) > 0)
            {
                RaycastHit hit;
                Camera cam = Camera.main;
                if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 5, 1 << 10))
                {
                    Vector3 p = hit.point + hit.normal * 0.5f;
                    Vector3 pos = new Vector3(Mathf.Floor(p.x) + 0.5f, Mathf.Floor(p.y) + 0.5f, Mathf.Floor(p.z) + 0.5f);
                    Instantiate(ItemManager.Instance.GetItemInfo(current_build).prefab, pos, Quaternion.identity);
                    Inventory.Instance.RemoveItem(current_build, 1);
                    int left = Inventory.Instance.ItemCount(current_build);
                    GUIManager.Instance.t_block_count.text = left.ToString();
                    if (left == 0)
                    {
                        GUIManager.Instance.SetGameMode();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Trigger area of a workbench, stove or bonfire: the player inside it can craft its recipes.
    /// </summary>
    public class CraftStation : MonoBehaviour
    {
        public RecipeDemand recipeDemand;
        bool playerInside;

        void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Player")
            {
                playerInside = true;
                GameManager.Instance.player.InterractWithBuild(recipeDemand, true);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.tag == "Player")
            {
                playerInside = false;
                GameManager.Instance.player.InterractWithBuild(recipeDemand, false);
            }
        }

        /// <summary>
        /// A station broken with the player beside it gets no exit, so it locks its recipes here.
        /// </summary>
        void OnDisable()
        {
            if (playerInside)
            {
                playerInside = false;
                GameManager.Instance.player.InterractWithBuild(recipeDemand, false);
            }
        }
    }
}
