using UnityEngine;

namespace Survival
{
    /// <summary>
    /// Tree that, once collected, also drops itself from the resource manager by its id.
    /// </summary>
    public class Tree : Item
    {
        public int id;
        public void SetId(int value)
        {
            id = value;
        }
        public void Remove()
        {
            ResourceManager.Instance.RemoveTreeInIndex(id);
        }

        public override void AddToInventory()
        {
            // A tree that finds no room in the inventory stays standing and is not recorded as
            // felled.
            if (Inventory.Instance.ItemCount(itemType) > 0 || Inventory.Instance.GetFreeSpace() > 0)
            {
                base.AddToInventory();
                Remove();
            }
        }

        /// <summary>
        /// Null keeps trees out of item save data; their state is held by ResourceManager's index.
        /// </summary>
        public override ItemData GetData()
        {
            return null;
        }

        public override void SetData(ItemData _itemData)
        {

        }
    }
}
