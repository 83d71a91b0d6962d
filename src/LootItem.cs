/*
 * Makes an object collectable by routing the interaction to its own Item component's
 * AddToInventory; without an Item the action does nothing.
 */
using UnityEngine;

namespace Survival
{
    public class LootItem : MonoBehaviour, InteractingItem
    {
        public void DoAction()
        {
            Item item = gameObject.GetComponent<Item>();

            if (item != null)
            {
                item.AddToInventory();
            }


        }

        public bool IsActive()
        {
            return true;
        }

        public InteractingType GetInteractingType()
        {

            return InteractingType.Take;

        }
    }
}
