/*
 * A buildable garden bed that can hold one plant, take damage and be saved. The hp set in the
 * inspector becomes its maximum on Awake, and at zero hp the bed goes back into the inventory.
 * Planting spawns the seed's prefab as a child and starts its growth. GetData and SetData store
 * position, rotation and the plant's own data in a GardenData record.
 */
using UnityEngine;

namespace Survival
{
    /// <summary>
    /// Snapshot of a bed; havePlant tells whether plantData should be read.
    /// </summary>
    [System.Serializable]
    public class GardenData
    {
        public Vector3 position;
        public Quaternion rotation;
        public bool havePlant;
        public PlantData plantData;
    }

    public class GardenBed : MonoBehaviour, DescriptionObject, DamagableObject
    {
        public Plant plant;
        public float hp;
        float maxHp;
        public Sprite sprite;

        void Awake()
        {
            maxHp = hp;
        }

        public string GetName()
        {
            return ItemManager.Instance.GetItemInfo(ItemType.BUILD_GARDEN).lname[(int)LocalizationManager.Instance.language];
        }

        public Sprite GetSprite()
        {
            return sprite;
        }

        public float GetHp()
        {
            // A 0 to 1 fill for the HP bar, like other objects.
            return hp / maxHp;
        }

        public GameObject gObject()
        {
            return gameObject;
        }

        public void ReceiveDamage(float damage)
        {
            hp -= damage;
            if(hp <= 0)
            {
                AddToInventory();
                GameManager.Instance.player.GainExp(1);
            }
        }
        public void AddToInventory()
        {
            // With no room in the inventory the bed stays where it is.
            if (Inventory.Instance.AddItem(ItemType.BUILD_GARDEN, 1))
            {
                Destroy(gameObject);
            }
        }

        public void PlantSeeds(ItemType itemType)
        {
            // A bed holds at most one plant; seeds given to an occupied bed are ignored.
            if (plant == null)
            {
                // The prefab comes from the item info of the seed type passed in, and the plant is
                // parented so it moves with the bed.
                plant = Instantiate(ItemManager.Instance.GetItemInfo(itemType).prefab, gameObject.transform).GetComponent<Plant>();
                plant.StartGrow();
            }
        }

        public GardenData GetData()
        {
            GardenData gardenData = new GardenData();
            gardenData.position = transform.position;
            gardenData.rotation = transform.rotation;
            if(plant != null)
            {
                gardenData.plantData = plant.GetData();
                gardenData.havePlant = true;
            }
            else
            {
                gardenData.plantData = null;
            }
            return gardenData;
        }

        public void SetData(GardenData gardenData)
        {
            transform.position = gardenData.position;
            transform.rotation = gardenData.rotation;
            if (gardenData.havePlant)
            {
                // On load the prefab is looked up by the item type stored in the plant's data, and
                // the plant's SetData then either marks it grown or restarts growth.
                plant = Instantiate(ItemManager.Instance.GetItemInfo(gardenData.plantData.itemType).prefab, gameObject.transform).GetComponent<Plant>();
                plant.SetData(gardenData.plantData);
            }
        }
    }
}
