/*
 * Drives a companion that follows the player on a NavMeshAgent and fights enemies handed to it.
 * Update runs every frame, but refreshes the player distance, the water check and the enemy check
 * only once a second, so Move decides on a distance up to a second old. The pet is either Idle,
 * where Move chases the player or wanders nearby, or in Fight. SendEnemy enters Fight, and
 * CheckEnemy leaves it once the target is dead or no longer chasing. GetData and SetData copy its
 * type, pose, food and energy to and from a serializable PetData.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using System.Collections.Generic;

namespace Survival
{
   public class Pet : MonoBehaviour
    {
        public PetType petType;
        public Animator anim;
        /// <summary>
        /// Food and energy start full at 1 and change in this class only through SetData.
        /// </summary>
        private float food = 1f;
        private float energy = 1f;
        public float damage;
        public float walkSpeed = 2f;
        public float runSpeed = 5f;
        /// <summary>
        /// Also used as the agent's stopping distance while fighting, and as the base for the
        /// attack range checks.
        /// </summary>
        public float attack_dist;


        private Player player;
        private NavMeshAgent navAgent;
        private float distToPlayer;
        private float distCalcCd;
        private float randomMoveCd;
        /// <summary>
        /// True while the pet runs toward the player to catch up, set and cleared only by
        /// MoveToPlayer and cleared again by SendEnemy.
        /// </summary>
        private bool isOverTaking;
        private float checkWaterCd;
        private bool inWater;                 //если true - значит рядом вода
        private IMob currentEnemy;
        private float checkEnemyCd;
        private PetState state;                //"состояние" - простаивает, бежит или нападает
        private float attackCD;
        private bool canAttack;
        private float distToEnemy;
        
        /// <summary>
        /// The player comes from GameManager, so GameManager.Instance.player has to be assigned
        /// before this Start runs.
        /// </summary>
        private void Start()
        {
            navAgent = GetComponent<NavMeshAgent>();
            player = GameManager.Instance.player;
            navAgent.speed = walkSpeed;
            state = PetState.Idle;
        }

        private void Update()
        {
            // distCalcCd starts at 0, so the first frame measures the distance at once and later
            // frames remeasure every second.
            distCalcCd -= Time.deltaTime;
            if(randomMoveCd > 0f)
            {
                randomMoveCd -= Time.deltaTime;
            }
            if(distCalcCd < 0f)
            {
                distCalcCd = 1f;
                distToPlayer = Vector3.Distance(player.transform.position, transform.position);
            }
            
            if(state == PetState.Idle)
            {
                Move();
            }

            if(state == PetState.Fight)
            {
                Fight();
            }
           
            checkWaterCd -= Time.deltaTime;
            if(checkWaterCd < 0f)
            {
                CheckWater();
                checkWaterCd = 1f;
            }

            // The once-a-second enemy check runs only while a target is set, so the cooldown
            // pauses between fights.
            if(currentEnemy != null)
            {
                checkEnemyCd -= Time.deltaTime;
                if(checkEnemyCd < 0f)
                {
                    CheckEnemy();
                    checkEnemyCd = 1f;
                }
            }

        }

        /// <summary>
        /// Uses hysteresis on the player distance: the catch-up run starts above 6 units and ends
        /// below 5, so a pet near 5.5 units keeps whichever mode it is in. The random idle choice
        /// repeats at most every 5 seconds.
        /// </summary>
        private void Move()
        {
            if(!isOverTaking)
            {
                if(distToPlayer > 6f)
                {
                    MoveToPlayer(true);
                }
                else if(randomMoveCd <= 0f)
                {
                    Idle();
                    randomMoveCd = 5f;
                }
            }
            else
            {
                // The destination is re-aimed at the player each frame while catching up, then
                // replaced by a random point near the player once inside 5 units.
                MoveToPlayer(true);
                if(distToPlayer < 5f)
                {
                    MoveToPlayer(false);
                }
            }

            // The move animation follows whether the agent still has a path, so it stops once the
            // destination is reached.
            if(navAgent.hasPath)
            {
                anim.SetBool("move", true);
            }
            else
            {
                anim.SetBool("move", false);
            }
        }


        /// <summary>
        /// Runs every frame in Fight state, so it relies on currentEnemy being non-null, which
        /// SendEnemy and CheckEnemy keep in step with the state.
        /// </summary>
        private void Fight()
        {
            distToEnemy = Vector3.Distance(currentEnemy.GetPosition(), transform.position);
            navAgent.SetDestination(currentEnemy.GetPosition());
            if (distToEnemy < attack_dist)
            {
                anim.SetBool("move", false);
            }
            else
            {
                anim.SetBool("move", true);
            }

            // Takes y and w from the look rotation and x and z from the current rotation, then
            // turns toward that at a rate of 10 times deltaTime per frame.
            Quaternion lookRotation = Quaternion.LookRotation((currentEnemy.GetPosition() - transform.position).normalized);
            lookRotation = new Quaternion(transform.rotation.x, lookRotation.y, transform.rotation.z, lookRotation.w);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, 10 * Time.deltaTime);


            attackCD -= Time.deltaTime;
            // The extra 0.1 gives slack over the stopping distance set in SendEnemy, so an agent
            // halted at about attack_dist still counts as in range.
            if (distToEnemy < attack_dist+0.1f)
            {
                canAttack = true;
            }
            else
            {
                canAttack = false;
            }

            // A swing is tried at most once a second. The cooldown resets even when out of range,
            // so reaching the enemy can take up to a second before the first hit.
            if (attackCD < 0f)
            {

                if(canAttack)
                {
                    Attack();
                }
                attackCD = 1f;

            }
        }

        /// <summary>
        /// True starts the run toward the player at runSpeed with the chase animation; false ends
        /// it by sending the pet to a random point near the player at walkSpeed.
        /// </summary>
        private void MoveToPlayer(bool b)
        {
            
            if(b)
            {
                isOverTaking = true;
                navAgent.SetDestination(player.transform.position);
                navAgent.speed = runSpeed;
                anim.SetBool("chase", true);
            }
            else
            {
                isOverTaking = false;
                MoveNearPlayer();
                navAgent.speed = walkSpeed;
                anim.SetBool("chase", false);
            }
        }

        private void Idle()
        {
            // The integer Range gives 0 to 7, so values 4 to 7 (half the cases) wander near the
            // player. Values 0 to 3 fire one of the triggers idle0 to idle3.
            int rnd = UnityEngine.Random.Range(0, 8);
            if(rnd > 3)
            {
                MoveNearPlayer();
            }
            else
            {
                anim.SetBool("idle", true);
                anim.SetTrigger("idle"+rnd.ToString());
                // The idle bool is only held for 0.1 seconds, long enough for the animator to see
                // it, then cleared by IIdle.
                StartCoroutine(IIdle());
            }
        }

        private IEnumerator IIdle()
        {
            yield return new WaitForSeconds(0.1f);
            anim.SetBool("idle", false);
        }

        /// <summary>
        /// Casts from 2 units above the pet's height down 5 units at a random point around the
        /// player, on layers 4, 9 and 10. The destination changes only if the hit is tagged Ground
        /// or water; otherwise the agent keeps its current path.
        /// </summary>
        private void MoveNearPlayer()
        {
            RaycastHit hit;
            LayerMask lMask = 1 << 4 | 1 << 9 | 1 << 10;
            Vector3 point = RandomCircle();
            point.y = transform.position.y+2.0f;
            if (Physics.Raycast(point, Vector3.down, out hit, 5.0f, lMask))
            {
                if((hit.collider.tag == "Ground")||(hit.collider.tag == "water"))
                {
                    navAgent.SetDestination(hit.point);
                }
            }

        }

        /// <summary>
        /// The integer overload of Range makes the radius 2, 3 or 4. The angle is in radians over a
        /// full turn: radius 3 at angle 0 gives the player's x and player z plus 3.
        /// </summary>
        private Vector3 RandomCircle()
        {

            Vector3 position;
            float radius =UnityEngine.Random.Range(2, 5);

            float y = transform.position.y+2.0f;
            float angle = UnityEngine.Random.Range(0, 6.28f);

            Vector2 circle_xz = new Vector2(GameManager.Instance.player.transform.position.x, GameManager.Instance.player.transform.position.z);

            position = new Vector3(radius * Mathf.Sin(angle) + circle_xz.x, y, radius * Mathf.Cos(angle) + circle_xz.y);

            return position;
        }

        //-------------------------------------WATER--------------------------------------//
         private void CheckWater()
        {
            // Casts 1.5 units down from the pet; when nothing is hit, inWater keeps its last
            // value.
            LayerMask lMask = 1 << 4 | 1 << 9 | 1 << 10;
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 1.5f, lMask))
            {
                if(hit.collider.tag == "water")
                {
                    if(inWater == false)
                    {
                        inWater = true;
                    }
                }
                else
                {
                    if(inWater == true)
                    {
                        inWater = false;
                    }
                }
                    
            }

        }

       
        //-------------------------------------ENEMIES--------------------------------------//
        
        public void SendEnemy(GameObject gObject)
        {
            // A pet that already has a target ignores new ones, so the first enemy sent stays the
            // target until CheckEnemy releases it.
            if (currentEnemy == null)
            {
                currentEnemy = gObject.GetComponent<IMob>();
                state = PetState.Fight;
                navAgent.speed = runSpeed;
                anim.SetBool("chase", true);
                isOverTaking = false;
                // Lets the agent halt at attack range instead of walking into the enemy;
                // CheckEnemy sets it back to 0.
                navAgent.stoppingDistance = attack_dist;
            }
        }

        private void CheckEnemy()
        {
            float playerDist = Vector3.Distance(player.transform.position, currentEnemy.GetGameObject().transform.position);
            // Releasing the target restores every setting SendEnemy changed: state, speed, chase
            // animation and stopping distance.
            if ((currentEnemy.IsAlive() == false) || (currentEnemy.IsChase() == false))
            {
                currentEnemy = null;
                state = PetState.Idle;
                navAgent.speed = walkSpeed;
                anim.SetBool("chase", false);
                navAgent.stoppingDistance = 0;
            }
        }

        //-------------------------------------ATTACK--------------------------------------//
        
        private void Attack()
        {
            // The ray starts 1 unit above the pet's origin and reaches attack_dist plus 0.5 toward
            // the enemy. Damage goes to currentEnemy when anything tagged Mob is hit first, so
            // another mob in the way still lets the hit land on the target.
            LayerMask lMask = 1 << 8 | 1 << 9 | 1 << 10 | 1 << 13;
            Vector3 pos = transform.position;
            pos.y++;
            Vector3 attackDirection = (currentEnemy.GetPosition() - pos).normalized;
            RaycastHit hit;
            if (Physics.Raycast(pos, attackDirection, out hit, attack_dist+0.5f, lMask))
            {
                if (hit.collider.tag == "Mob")
                {
                    currentEnemy.ReceiveDamage(damage);
                }
            }
            // Picks one of two attack animations with equal odds before firing the attack trigger.
            int rnd = Random.Range(0, 2);
            if (rnd == 0)
            {
                anim.SetBool("attack2", true);
            }
            else
            {
                anim.SetBool("attack2", false);
            }
            anim.SetTrigger("attack");
        }

        public PetData GetData()
        {
            return new PetData
            {
                petType = petType,
                position = transform.position,
                rotation = transform.rotation,
                food = food,
                energy = energy
            };
        }

        /// <summary>
        /// Besides restoring the saved values, registers the pet in the player's pet list so it
        /// receives enemies from SendToPets.
        /// </summary>
        public void SetData(PetData petData)
        {
            transform.position = petData.position;
            transform.rotation = petData.rotation;
            food = petData.food;
            energy = petData.energy;
            GameManager.Instance.player.pets.Add(this);
        }



    }

    /// <summary>
    /// Serializable snapshot of a pet as produced by GetData and consumed by SetData.
    /// </summary>
    [System.Serializable]
    public class PetData
    {
        public PetType petType;
        public Vector3 position;
        public Quaternion rotation;
        public float food;
        public float energy;
    }


}
