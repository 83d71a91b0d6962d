/*
 * A world object of one item type that can be picked up or broken. Damage applies only when
 * canReceiveDamage is set. At zero hp, or on a direct pickup, the item's count is offered to the
 * inventory; only if it fits is a task reported and the object destroyed. The name comes from the
 * localized list when that list has an entry for the current language. GetData and SetData save
 * type, position, rotation and hp.
 */
using UnityEngine;

namespace Survival
{
    [System.Serializable]
    public class ItemData
    {
        public ItemType itemType;
        public Vector3 position;
        public Quaternion rotation;
        public float hp;
    }


    public class Item : MonoBehaviour, DescriptionObject, DamagableObject
    {
        public ItemType itemType;
        float hp;
        public float maxHp;

        public bool canReceiveDamage;
        public int count;
        /// <summary>
        /// One ItemData per item; every GetData call refills and returns this same object.
        /// </summary>
        ItemData itemData = new ItemData();

        public void ReceiveDamage(float damage)
        {
            if (canReceiveDamage)
            {
                hp -= damage;
                if (hp <= 0)
                {
                    AddToInventory();
                    GameManager.Instance.player.GainExp(1);
                }
            }
        }

        public float GetHp()
        {
            return hp / maxHp;
        }


        private void Awake()
        {
            hp = maxHp;
        }

        void DestroyItem()
        {
            Destroy(gameObject);
        }

        public virtual void AddToInventory()
        {
            // With no room in the inventory the item stays in the world.
            if (Inventory.Instance.AddItem(itemType, count))
            {
                SendTask();
                DestroyItem();
            }
        }

        void SendTask()
        {
            // Wood reports one task unit per pickup, whatever the count; rock reports the full
            // count, for example 3 for a stack of three.
            if(itemType == ItemType.RES_WOOD)
            {
                TaskManager.Instance.SendTask(TaskType.Mine_wood, 1);
            }
            if (itemType == ItemType.RES_ROCK)
            {
                TaskManager.Instance.SendTask(TaskType.Mine_stone, count);
            }

        }

        public string GetName()
        {
            // With language index 2 the list needs at least three entries; shorter lists fall back
            // to the plain name.
            if (ItemManager.Instance.GetItemInfo(itemType).lname.Length>=(int)LocalizationManager.Instance.language + 1)
            {
                return ItemManager.Instance.GetItemInfo(itemType).lname[(int)LocalizationManager.Instance.language];
            }
            else
            {
                return ItemManager.Instance.GetItemInfo(itemType).name;
            }
            
        }

        public Sprite GetSprite()
        {
            return ItemManager.Instance.GetItemInfo(itemType).sprite;
        }

        public GameObject gObject()
        {
            return gameObject;
        }

        public virtual ItemData GetData()
        {

            itemData.itemType = itemType;
            itemData.position = transform.position;
            itemData.rotation = transform.rotation;
            itemData.hp = hp;
            return itemData;
        }

        public virtual void SetData(ItemData _itemData)
        {
            // Only hp is restored; this method does not apply position or rotation.
            hp = _itemData.hp;
        }
    }
}
