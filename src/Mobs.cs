/*
 * Shared base for all mobs: health, damage, death, a localized name, save data and a picker for
 * walkable random steps. Subclasses call Init in their Start and assign navAgent themselves, which
 * Die later disables. mobBeh is the state that subclasses' Update reads, and ReceiveDamage,
 * TrigEnter and TrigExit switch it from outside. Death grants meat, reports a task, asks
 * MobManager for a replacement unless spawned is set, and destroys the object 5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    public abstract class Mobs : MonoBehaviour, DescriptionObject, DamagableObject
    {
        public enum MobBeh
        {
            Stay,
            Move,
            Attack
        }

        #region variables
        protected UnityEngine.AI.NavMeshAgent navAgent;
        public float maxHp;
        private float hp;
        public MobType mobType;
        public MobBeh mobBeh;
        public float walkSped;
        public float runSpeed;
        public float damage;
        public string[] mobName;
        public Sprite mobSprite;
        public bool spawned;
        public bool waterMob;
        public bool groundMob;
        public bool amphibian;
        public Animator anim;
        protected bool isAlive;
        public Collider coll;
        /// <summary>
        /// A single reused instance: GetData refreshes and returns this same object on every call.
        /// </summary>
        MobData mobData = new MobData();
        #endregion

        void Awake()
        {
            // Health starts full, taken from the inspector value of maxHp.
            hp = maxHp;
        }

        public void Init()
        {
            mobBeh = MobBeh.Stay;
            isAlive = true;
        }

        #region move
        public Vector3 RandomPath()
        {
            RaycastHit hit;
            // The int overload of Random.Range excludes the top, so each offset is 3 or 4 units
            // with a random sign. For example, dx 4 and a flipped dz of -3 aim 4 units along x and
            // 3 units back along z.
            float dx = Random.Range(3, 5);
            float dz = Random.Range(3, 5);
            int sx = Random.Range(0, 2);
            int sz = Random.Range(0, 2);
            if (sx == 1)
            {
                dx *= -1;
            }
            if (sz == 1)
            {
                dz *= -1;
            }
            Vector3 p = new Vector3(transform.position.x + dx,
                                        transform.position.y + 10,
                                        transform.position.z + dz);

            // Cast from 10 units above the offset point over 20 units. Vector3.zero stands for no
            // usable point, and callers check for it.
            if (Physics.Raycast(p, Vector3.down, out hit, 20f))
            {
                if (CheckPath(hit.collider.tag))
                {
                    return hit.point;
                }
            }
            return Vector3.zero;
        }

        bool CheckPath(string s)
        {
            // Flags are tested in order, so amphibian overrides the others and walks on Ground or
            // water. A mob with none set has no walkable tag.
            if (amphibian)
            {
                if (s == "Ground" || s == "water")
                {
                    return true;
                }
            }
            else if (groundMob)
            {
                if (s == "Ground")
                {
                    return true;
                }
            }
            else if (waterMob)
            {
                if (s == "water")
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        public void ReceiveDamage(float damage)
        {
            // A hit provokes the mob unless it is in Stay.
            if (mobBeh != MobBeh.Stay)
            {
                mobBeh = MobBeh.Attack;
            }
            hp -= damage;
            if (hp <= 0)
            {
                Die();
            }
        }

        public float GetHp()
        {
            // Fraction of full health, so 25 of 100 returns 0.25.
            return hp / maxHp;
        }

        public string GetName()
        {
            // Uses the entry at the language's index when the array is long enough, otherwise the
            // first entry.
            if (mobName.Length >= (int)LocalizationManager.Instance.language + 1)
            {
                return mobName[(int)LocalizationManager.Instance.language];
            }
            else
            {
                return mobName[0];
            }
        }

        public Sprite GetSprite()
        {
            return mobSprite;
        }

        public GameObject gObject()
        {
            return gameObject;
        }

        void Die()
        {
            isAlive = false;
            navAgent.enabled = false;
            Inventory.Instance.AddItem(ItemType.FOOD_MEAT, 1);
            TaskManager.Instance.SendTask(TaskType.Get_meat, 1);
            if (!spawned)
            {
                MobManager.Instance.MobDie(mobType);
            }
            anim.SetTrigger("die");
            // Hides the collider's object so the body stops blocking and taking hits during the 5
            // second delay.
            coll.gameObject.SetActive(false);
            StartCoroutine(IDie());
        }

        IEnumerator IDie()
        {
            yield return new WaitForSeconds(5f);
            Destroy(gameObject);
        }

        public bool IsAlive()
        {
            return isAlive;
        }

        public void TrigEnter()
        {
            mobBeh = MobBeh.Move;
        }

        public void TrigExit()
        {
            mobBeh = MobBeh.Stay;
        }

        #region mobData
        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public MobData GetData()
        {
            mobData.mobType = mobType;
            mobData.position = transform.position;
            mobData.rotation = transform.rotation;
            mobData.hp = hp;
            return mobData;
        }

        public void SetData(MobData _mobData)
        {
            // mobType is not read back, so the object keeps its own type.
            hp = _mobData.hp;
            transform.position = _mobData.position;
            transform.rotation = _mobData.rotation;
        }
        #endregion
    }

    [System.Serializable]
    public class MobData
    {
        public MobType mobType;
        public Vector3 position;
        public Quaternion rotation;
        public float hp;
    }
}
