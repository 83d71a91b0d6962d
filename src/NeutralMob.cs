/*
 * Drives a passive mob that wanders and flees. In Move it picks a new random step every 3 to 10
 * seconds. Once ReceiveDamage puts it in Attack, UnderAttack runs it at runSpeed toward points
 * away from the player until it is more than 20 units off, then returns it to Move. isEvade tracks
 * whether the run speed and chase animation are applied, and Move undoes them on its next timer
 * expiry. Player trigger callbacks move the mob into and out of Stay.
 */
using UnityEngine;

namespace Survival
{
    public class NeutralMob : Mobs, IMob
    {
        private float move_timer;
        private bool isEvade;
        private float evade_timer;
        private Player player;

        // Start is called before the first frame update
        void Start()
        {
            Init();
            navAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            navAgent.speed = walkSped;
            isEvade = false;
            player = GameManager.Instance.player;
        }

        // Update is called once per frame
        void Update()
        {
            if (isAlive)
            {
                if (mobBeh == MobBeh.Move)
                {
                    Move();
                }
                if (mobBeh == MobBeh.Attack)
                {
                    UnderAttack();
                }
            }
        }

        void Move()
        {
            move_timer -= Time.deltaTime;
            if (move_timer < 0)
            {
                if (isEvade)
                {
                    navAgent.speed = walkSped;
                    isEvade = false;
                    anim.SetBool("chase", false);
                }
                Vector3 pos = RandomPath();
                if (pos != Vector3.zero)
                {
                    navAgent.destination = pos;
                }
                move_timer = Random.Range(3f, 10f);
            }
            if (navAgent.hasPath)
            {
                anim.SetBool("move", true);
            }
            else
            {
                anim.SetBool("move", false);
            }
        }

        void UnderAttack()
        {
            evade_timer -= Time.deltaTime;
            // Once a target is accepted, a fresh one is picked every 0.5 to 1.2 seconds. A failed
            // pick retries after 0.1 seconds.
            if (evade_timer < 0)
            {
                if (!isEvade)
                {
                    navAgent.speed = runSpeed;
                    isEvade = true;
                    anim.SetBool("chase", true);
                }
                Vector3 pos = EvadePath();
                if (pos != Vector3.zero)
                {
                    if (navAgent.SetDestination(pos))
                    {
                        evade_timer = Random.Range(0.5f, 1.2f);
                    }
                    else
                    {
                        evade_timer = 0.1f;
                    }
                }
                else
                {
                    evade_timer = 0.1f;
                }
                // Distance is checked only when the timer expires, so the escape is noticed at the
                // next retarget.
                if (Vector3.Distance(transform.position, player.transform.position) > 20f)
                {
                    mobBeh = Mobs.MobBeh.Move;
                }
            }
        }

        Vector3 EvadePath()
        {
            // The goal is 10 units straight away from the player plus up to 10 units of random
            // offset in x and z. For example, with the player directly to the west, the base point
            // lies 10 units east.
            Vector3 direction = (transform.position - player.transform.position).normalized * 10;
            float a = Random.Range(-10f, 10f);
            float b = Random.Range(-10f, 10f);
            Vector3 p = new Vector3(direction.x + a + transform.position.x,
                                        transform.position.y + 10,
                                        direction.z + b + transform.position.z);

            RaycastHit hit;
            // Cast from 10 units above over 100 units against layers 4, 8, 9, 10, 13 and 14. Only
            // a Ground-tagged hit counts; otherwise Vector3.zero means no target.
            LayerMask layerMask = (1 << 4) | (1 << 8) | (1 << 9) | (1 << 10) | (1 << 13) | (1 << 14);
            Vector3 endPos = Vector3.zero;
            if (Physics.Raycast(p, Vector3.down, out hit, 100f, layerMask))
            {
                if (hit.collider.tag == "Ground")
                {
                    endPos = hit.point;
                }
            }
            return endPos;
        }

        public bool IsChase()
        {
            // Always false, because this mob never chases.
            return false;
        }

        void OnTriggerStay(Collider other)
        {
            if (other.tag == "Player" && mobBeh == MobBeh.Stay)
            {
                mobBeh = MobBeh.Move;
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.tag == "Player")
            {
                mobBeh = MobBeh.Stay;
                anim.SetBool("chase", false);
                anim.SetBool("move", false);
            }
        }
    }
}
