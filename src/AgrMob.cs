/*
 * Drives a hostile mob that wanders until the player comes near, then runs after the player and
 * strikes at close range. Update runs only while the mob is alive and not in Stay. It measures the
 * player distance, switches mobBeh between Move and Attack, and hands off to Move or Chase. The
 * trigger callbacks are what move the mob into and out of Stay. isChase records whether the chase
 * setup is applied, and that setup is undone only on the next wander timer expiry. MoveAction and
 * SpecAction are hooks that subclasses override for idle animations and per-frame extras.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    public class AgrMob : Mobs
    {
        private Player player;
        private float move_timer;
        private float dist_timer;
        private float attack_cd;
        /// <summary>
        /// Strike range. Chase stops the agent at this distance and attacks within it plus 0.5, so
        /// the default of 3 attacks from under 3.5 units.
        /// </summary>
        public float attack_dist = 3;
        /// <summary>
        /// True once Chase has applied the run speed and stopping distance. It stays true after
        /// mobBeh leaves Attack, until Move calls StopChase.
        /// </summary>
        private bool isChase;
        private Rigidbody rb;
        private float dist;
        private float chase_timer;

        // Start is called before the first frame update
        void Start()
        {
            Init();
            navAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            navAgent.speed = walkSped;
            navAgent.stoppingDistance = 0;
            player = GameManager.Instance.player;
            rb = GetComponent<Rigidbody>();
        }

        // Update is called once per frame
        void Update()
        {
            if (isAlive && mobBeh != MobBeh.Stay)
            {
                // dist_timer starts at zero and is only ever decremented, so the distance block
                // below runs on every frame.
                dist_timer -= Time.deltaTime;
                if (dist_timer <= 0)
                {
                    dist = Vector3.Distance(transform.position, player.transform.position);
                    // Aggro needs the player closer than 10 units and in a medium this mob can
                    // reach. A mob that is already chasing skips this.
                    if (dist < 10 && !isChase && CheckCanChase())
                    {
                        mobBeh = MobBeh.Attack;
                    }
                    if (isChase)
                    {
                        // The mob gives up only after more than 10 seconds of chasing while beyond
                        // 20 units, or at once if the player mounts or leaves this mob's medium.
                        if ((dist > 20 && chase_timer > 10) || !CheckCanChase())
                        {
                            mobBeh = MobBeh.Move;
                        }
                    }
                }
                if (mobBeh == MobBeh.Move)
                {
                    Move();
                }
                if (mobBeh == MobBeh.Attack)
                {
                    Chase();
                }
                // Runs on every active frame in both Move and Attack, giving subclasses a
                // per-frame hook.
                SpecAction();
            }
        }

        protected virtual void SpecAction()
        {

        }

        void Move()
        {
            move_timer -= Time.deltaTime;
            // This expiry recurs every 3 to 10 seconds. A leftover chase setup is undone before a
            // new wander target is chosen.
            if (move_timer < 0)
            {
                if (isChase)
                {
                    StopChase();
                }
                MoveAction();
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

        protected virtual void MoveAction()
        {
            Vector3 pos = RandomPath();
            // RandomPath signals that no walkable point was found with Vector3.zero, so the
            // current destination is kept in that case.
            if (pos != Vector3.zero)
            {
                navAgent.destination = pos;
            }
        }

        void StopChase()
        {
            anim.SetBool("chase", false);
            navAgent.speed = walkSped;
            isChase = false;
            navAgent.stoppingDistance = 0;
        }

        void Chase()
        {
            // One-time chase setup. Stopping at attack_dist keeps the agent from pushing into the
            // player, and zeroing attack_cd allows an immediate first strike.
            if (!isChase)
            {
                isChase = true;
                anim.SetBool("chase", true);
                navAgent.speed = runSpeed;
                navAgent.stoppingDistance = attack_dist;
                attack_cd = 0;
                chase_timer = 0;
            }
            chase_timer += Time.deltaTime;

            Quaternion rot = Quaternion.LookRotation((player.transform.position - transform.position).normalized);
            rot = new Quaternion(transform.rotation.x, rot.y, transform.rotation.z, rot.w);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, 10 * Time.deltaTime);
            // The destination is refreshed every frame so the agent follows a moving player.
            navAgent.destination = player.transform.position;
            if(attack_cd>0)
            {
                attack_cd -= Time.deltaTime;
            }
            // dist is the value measured in Update this frame. The 2 second cooldown spaces
            // strikes, so a player standing at 3.2 units with the default range is struck every 2
            // seconds.
            if (dist < attack_dist + 0.5f && attack_cd <= 0)
            {
                Attack();
                attack_cd = 2f;
            }
            if (dist < attack_dist)
            {
                anim.SetBool("move", false);
            }
            else
            {
                anim.SetBool("move", true);
            }
        }

        bool CheckCanChase()
        {
            // A mounted player is never chased. Otherwise the first set flag wins: an amphibian
            // always chases, a water mob only a swimming player, and a ground mob only a
            // non-swimming one. A mob with none of the flags never chases.
            if (player.current_mount != null) return false;
            if (amphibian)
            {
                return true;
            }
            else if (waterMob)
            {
                if (player.playerState == PlayerState.Swiming)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (groundMob)
            {
                if (player.playerState == PlayerState.Swiming)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        void Attack()
        {
            RaycastHit hit;
            // Only layers 8, 9 and 10 are tested, with the ray cast from 1 unit above the mob's
            // origin. Damage applies only when the first collider hit on those layers is tagged
            // Player, so anything in between blocks the strike.
            LayerMask layerMask = (1 << 8) | (1 << 9) | (1 << 10);
            Vector3 p = transform.position;
            p.y += 1;
            Vector3 dir = (player.transform.position - p).normalized;
            if (Physics.Raycast(p, dir, out hit, attack_dist + 0.5f, layerMask))
            {
                if (hit.collider.tag == "Player")
                {
                    StartCoroutine(IDamage());
                    GameManager.Instance.player.SendToPets(gameObject);
                }
            }
            // The attack animation plays whether or not the ray reached the player.
            anim.SetTrigger("attack");
        }

        IEnumerator IDamage()
        {
            // Damage lands 0.3 seconds after the strike starts rather than at once.
            yield return new WaitForSeconds(0.3f);
            player.ReceiveDamage(damage, DmgType.Mobs);
        }

        /// <summary>
        /// Reports the Attack state, not the isChase flag, so it turns true as soon as aggro or
        /// damage sets Attack.
        /// </summary>
        public bool IsChase()
        {
            if (mobBeh == MobBeh.Attack)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        void OnTriggerStay(Collider other)
        {
            // Wakes the mob from Stay while the player is inside its trigger. Stay otherwise
            // freezes all Update logic.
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
                // Clearing the path stops the agent where it is, because Update no longer runs
                // Move or Chase in Stay.
                navAgent.ResetPath();
            }
        }
    }
}
