/*
 * Catalog of item definitions set in the inspector, reached through a static instance assigned in
 * Awake. Each ItemInfo holds a type's names (one per language in lname), descriptions, sprite and
 * prefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    [System.Serializable]
    public class ItemInfo
    {
        public string name;
        public string[] lname;
        public ItemType itemType;
        public BuildType buildType;
        public ItemCategory itemCategoty;
        public bool equipment;
        public string[] description;
        public Sprite sprite;
        public GameObject prefab;
    }
    public class ItemManager : MonoBehaviour
    {
        private static ItemManager instance;
        public List<ItemInfo> itemInfo;

        public static ItemManager Instance
        {
            get
            {
                return instance;
            }

        }

        void Awake()
        {
            instance = this;
        }


        /// <summary>
        /// Linear search that returns the first entry with the type, or null when none is listed,
        /// so duplicate entries after the first are never returned.
        /// </summary>
        public ItemInfo GetItemInfo(ItemType itemType)
        {

            for (int i = 0; i < itemInfo.Count; i++)
            {
                if (itemType == itemInfo[i].itemType)
                {

                    return itemInfo[i];

                }
            }

            return null;
        }


    }
}
