/*
 * Keeps the player's items as a list of stacks, one cell per item type, capped at maxSize cells.
 * Adding merges into an existing cell or opens a new one, and posts a pickup notification. Tool
 * wear is tracked per cell in uses, and a worn-out tool is consumed through RemoveItem. The
 * component registers itself as the shared Instance in Awake, so it must be awake before other
 * objects call it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    public class Inventory : MonoBehaviour
    {
        private static Inventory instance;
        public static Inventory Instance 
        { 
            get 
            { 
                return instance; 
            } 
        }

        /// <summary>
        /// Limits distinct cells, not total units. A stack's count has no cap.
        /// </summary>
        public int maxSize = 28;
        public List<InventoryCell> items = new List<InventoryCell>();

        void Awake()
        {
            instance = this;
        }
        /// <summary>
        /// Return false if you dont have place for this item
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="value"></param>
        public bool AddItem(ItemType itemType, int value)
        {
            for (int i=0; i< items.Count; i++)
            {
                // Merging is tried first, so an existing type is always accepted even when every
                // cell is used.
                if(items[i].itemType == itemType)
                {
                    items[i].count += value;
                    NotificationManager.Instance.ItemNotification(itemType, value);
                    return true;
                }
            }
            if(items.Count < maxSize)
            {
                items.Add(new InventoryCell(itemType, value));
                NotificationManager.Instance.ItemNotification(itemType, value);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Return false if you dont have this item in inventory
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
        public bool DamageToItem(ItemType itemType)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].itemType == itemType)
                {
                    // Each call takes 0.04 off a fresh value of 1, so a tool drops below zero
                    // after roughly 25 uses.
                    items[i].uses -= 0.04f;
                    // The GUI receives the new value before the wear-out check, so it can show a
                    // negative amount.
                    GUIManager.Instance.ToolHpChangeHpValue(items[i].uses);
                    if (items[i].uses < 0)
                    {
                        // With more than one unit in the stack, the next unit starts fresh. With
                        // the last unit, the player is switched to bare hands before it is
                        // removed.
                        if (items[i].count > 1)
                        {
                            items[i].uses = 1;
                        }
                        else
                        {
                            WeaponManager.Instance.SelectWeapon(ItemType.TOOL_HAND);
                        }
                        RemoveItem(itemType, 1);
                    }
                    return true;
                }
            }
            return false;
        }

        public float GetItemHp(ItemType itemType)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].itemType == itemType)
                {
                    return items[i].uses;
                }
            }
            return 0f;
        }

        public int ItemCount(ItemType itemType)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].itemType == itemType)
                {
                    return items[i].count;
                }
            }
            return 0;
        }
        /// <summary>
        /// Return false if you dont have enough item in inventory
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool RemoveItem(ItemType itemType, int value)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].itemType == itemType)
                {
                    // The count is reduced before any check, so a request larger than the stack
                    // still empties and removes the cell. The result is true only when units
                    // remain. Emptying the cell and not finding the type both return false.
                    items[i].count -= value;
                    if (items[i].count > 0)
                    {
                        return true;
                    }
                    else
                    {
                        items.RemoveAt(i);
                        return false;
                    }
                }
            }
            return false;
        }

        public int GetFreeSpace()
        {
            // Counts free cells. Merging into an existing stack needs no free cell.
            return maxSize - items.Count;
        }
    }

    [System.Serializable]
    public class InventoryCell
    {
        public ItemType itemType; 
        public BuildType buildType;
        public int count;
        /// <summary>
        /// Remaining durability as a fraction, where 1 means unused.
        /// </summary>
        public float uses = 1;

        public InventoryCell(ItemType i, int c)
        {
            itemType = i;
            count = c;
            uses = 1;
        }
    }
}
