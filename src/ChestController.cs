/*
 * Stores up to nine item stacks in a placed chest that can be opened, damaged and saved. An
 * addition merges into the first stack of the same type and only opens a new stack while fewer
 * than nine exist. A removal drops a stack once its count reaches zero or less. When hp falls to
 * zero, the contents and then the chest itself are moved to the player's inventory. GetData and
 * SetData turn position, rotation, hp and the item list (as JSON) into a ChestData record and
 * back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    /// <summary>
    /// Plain serializable snapshot of a chest, with its items held as a JSON string.
    /// </summary>
    [System.Serializable]
    public class ChestData
    {
        public Vector3 position;
        public Quaternion rotation;
        public string items;
        public float hp;
    }

    public class Chest : MonoBehaviour, InteractingItem, DescriptionObject, DamagableObject
    {
        float hp;
        public float maxHp;
        public List<InventoryCell> items = new List<InventoryCell>();
        /// <summary>
        /// Limits distinct stacks, not the total count: a stack of one type can grow without bound.
        /// </summary>
        int maxSize = 9;
        void Awake()
        {
            hp = maxHp;
        }


        public bool AddItem(ItemType itemType, int value)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].itemType == itemType)
                {
                    // Merging ignores maxSize, so a type already present is accepted even when all
                    // nine stacks are used.
                    items[i].count += value;
                    return true;
                }
            }
            if (items.Count < maxSize)
            {
                items.Add(new InventoryCell(itemType, value));
                return true;
            }
            return false;
        }

        public bool RemoveItem(ItemType itemType, int value)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].itemType == itemType)
                {
                    items[i].count -= value;
                    if (items[i].count <= 0)
                    {
                        items.RemoveAt(i);
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public int ItemCount(ItemType itemType)
        {

            // Returns the count of the first matching stack, or 0 when the type is absent.
            for (int i = 0; i < items.Count; i++)
            {


                if (items[i].itemType == itemType)
                {
                    return items[i].count;
                }



            }
            return 0;
        }
        public void DoAction()
        {
            GUIManager.Instance.ChestCanvasOn(this);
        }

        public bool IsActive()
        {
            return true;
        }

        public string GetName()
        {
            return ItemManager.Instance.GetItemInfo(ItemType.BUILD_CHEST).lname[(int)LocalizationManager.Instance.language];
        }

        public Sprite GetSprite()
        {
            return ItemManager.Instance.GetItemInfo(ItemType.BUILD_CHEST).sprite;
        }


        public float GetHp()
        {
            // Fraction for the target HP bar; 50 of 100 gives 0.5.
            return hp / maxHp;
        }

        public GameObject gObject()
        {
            return gameObject;
        }

        public void ReceiveDamage(float damage)
        {
            hp -= damage;
            if (hp <= 0)
            {
                // Destroyed chest returns as a chest item, with its stored items.
                AddToInventory();
                GameManager.Instance.player.GainExp(1);
            }
        }

        public void AddToInventory()
        {
            // Stored items go back first; those that find no room keep the chest standing.
            foreach (InventoryCell cell in items.ToArray())
            {
                // The loop walks a copy made by ToArray, which is why removing cells here does not
                // disturb it.
                if (Inventory.Instance.AddItem(cell.itemType, cell.count))
                {
                    items.Remove(cell);
                }
            }
            // The chest item is added only once every stored stack has been moved out.
            if (items.Count == 0 && Inventory.Instance.AddItem(ItemType.BUILD_CHEST, 1))
            {
                Destroy(gameObject);
            }
        }

        public InteractingType GetInteractingType()
        {
            return InteractingType.Take;
        }

        public ChestData GetData()
        {
            ChestData chestData = new ChestData();
            chestData.position = transform.position;
            chestData.rotation = transform.rotation;
            chestData.items = JsonHelper.ToJson(items.ToArray(), true);
            chestData.hp = hp;
            return chestData;

        }

        public void SetData(ChestData chestData)
        {
            transform.position = chestData.position;
            transform.rotation = chestData.rotation;
            // Loaded stacks are appended to whatever the list already holds.
            InventoryCell[] invC = JsonHelper.FromJson<InventoryCell>(chestData.items);
            for (int i = 0; i < invC.Length; i++)
            {
                items.Add(invC[i]);
            }
            hp = chestData.hp;
        }
    }
}
