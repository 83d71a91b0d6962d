/*
 * Holds the pet prefabs and spawns bought pets near the player. GetPetPrefab looks a prefab up by
 * type, and BuyPet places a new pet on the first ground found by random downward casts around the
 * player. A static Instance points at the last PetManager to run Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    public class PetManager : MonoBehaviour
    {
        private static PetManager instance;
        public List<Pet> pets = new List<Pet>();

        public static PetManager Instance
        {
            get
            {
                return instance;
            }
        }

        private void Awake()
        {
            // Each Awake overwrites the instance, so with several managers the last one awakened
            // wins.
            instance = this;
        }

        /// <summary>
        /// Возвращает префаб животного по его типу
        /// </summary>
        /// <param name="petType">Тип животного</param>
        public GameObject GetPetPrefab(PetType petType)
        {
            // Returns the first prefab with a matching type, or null when none matches.
            for(int i = 0; i < pets.Count; i++)
            {
                if(pets[i].petType == petType)
                {
                    return pets[i].gameObject;
                }
            }
            return null;
        }

        public List<PetCell> petCells = new List<PetCell>();

        public void BuyPet(int index)
        {
            // Up to 100 random casts are tried; if all miss, no pet is spawned and nothing reports
            // it.
            for (int i = 0; i < 100; i++)
            {
                RaycastHit hit = RandomCast();
                if (hit.collider != null)
                {
                    Pet pet = Instantiate(pets[index], hit.point, Quaternion.Euler(Vector3.zero));
                    GameManager.Instance.player.pets.Add(pet);
                    break;
                }
            }
        }

        private RaycastHit RandomCast()
        {
            Player player = GameManager.Instance.player;
            Vector3 randomVec;
            // Integer offsets run from -10 to 9 on x and z; the cast starts 5 above the player and
            // reaches 100 down.
            int randomX = UnityEngine.Random.Range(-10, 10);
            int randomZ = UnityEngine.Random.Range(-10, 10);
            randomVec = new Vector3((player.transform.position.x + randomX), (player.transform.position.y + 5.0f), (player.transform.position.z + randomZ));

            LayerMask lMask = 1 << 4 | 1 << 8 | 1 << 9 | 1 << 10 | 1 << 13 | 1 << 14;
            RaycastHit hit;
            if (Physics.Raycast(randomVec, Vector3.down, out hit, 100, lMask))
            {
                return hit;
            }
            // On a miss the default RaycastHit comes back with a null collider, which BuyPet
            // checks for.
            return hit;
        }
    }

    [System.Serializable]
    public class PetCell
    {
        public PetType petType;
        public Sprite icon;
        public string[] lname;
        public bool forFree;
    }
}
