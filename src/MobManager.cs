/*
 * Spawns wildlife around the player and replaces mobs that die. Update runs two countdowns. Every
 * 13 seconds (the first after 20) a bird may appear on a 100 unit circle, and every crocCD seconds
 * a crocodile may appear in nearby water while the player swims. MobDie, called by dying mobs,
 * starts a coroutine that retries once a second until a downward ray from a random point in the
 * configured square lands on ground. Prefabs are looked up by type in mobInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    public class MobManager : MonoBehaviour
    {
        private static MobManager instance;
        public static MobManager Instance
        {
            get
            {
                return instance;
            }
        }
        public List<MobInfo> mobInfo;
        public Material[] snake_materials;

        public Bird birdPrefab;
        private float bird_timer;
        private float croc_timer;
        public int birdAltitude = 20;
        public int crocCD = 20;
        public int mobs_respawn_x0;
        public int mobs_respawn_x1;
        public int mobs_respawn_z0;
        public int mobs_respawn_z1;
        private Player player;
        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            bird_timer = 20;
            croc_timer = crocCD;
            player = GameManager.Instance.player;
        }

        // Update is called once per frame
        void Update()
        {
            if (bird_timer >= 0)
                bird_timer -= Time.deltaTime;
            if (bird_timer < 0)
            {
                // Random.Range with ints excludes the top, giving 0 to 9. Values 6 to 9 spawn a
                // bird, a 40 percent chance per attempt.
                int i = Random.Range(0, 10);
                if (i > 5)
                {
                    SpawnBird();
                }
                bird_timer = 13;
            }

            if (croc_timer >= 0)
                croc_timer -= Time.deltaTime;
            if (croc_timer < 0)
            {
                croc_timer = crocCD;
                // Crocodiles only appear while the player swims, and at most once per crocCD
                // period.
                if (player.playerState == PlayerState.Swiming)
                {
                    SpawnCroc();
                }
            }
        }

        void SpawnBird()
        {
            var bird = Instantiate(birdPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
            // The bird is placed on a 100 unit circle around the player at birdAltitude. It is
            // then aimed at the player's position raised to that same altitude, so it flies level
            // toward the player.
            bird.transform.position = SpawnOnCirclePosition(100, birdAltitude);
            Vector3 dir = GameManager.Instance.player.transform.position;
            dir.y = birdAltitude;
            bird.transform.LookAt(dir);
        }

        void SpawnCroc()
        {
            RaycastHit hit;
            // The ray starts at height 20, 7 units from the player, and reaches only 6 units down.
            // Only water surfaces between heights 14 and 20 qualify.
            Vector3 p1 = SpawnOnCirclePosition(7, 20);
            if (Physics.Raycast(p1, Vector3.down, out hit, 6f))
            {
                if (hit.collider.tag == "water")
                {
                    Vector3 p = hit.point;
                    p.y += 2;
                    var obj = Instantiate(GetMobInfo(MobType.Сrocodile).prefab,
                                            p,
                                            Quaternion.Euler(Vector3.zero));
                    Crocodile croc = obj.GetComponent<Crocodile>();
                    croc.transform.position = p;
                    croc_timer = crocCD;
                    // Marking the mob as spawned keeps its death from queuing a replacement
                    // through MobDie.
                    croc.spawned = true;
                }
            }
        }

        Vector3 SpawnOnCirclePosition(int radius, int h)
        {
            float angle = Random.Range(0f, 2 * 3.14f);
            Vector2 pp = new Vector2(GameManager.Instance.player.transform.position.x,
                                        GameManager.Instance.player.transform.position.z);
            // Sine drives x and cosine drives z. For example, radius 100 at angle 0 yields the
            // player's x and the player's z plus 100.
            return new Vector3(radius * (float)System.Math.Sin(angle) + pp.x, h,
                            radius * (float)System.Math.Cos(angle) + pp.y);
        }

        public void MobDie(MobType mobType)
        {
            StartCoroutine(ISpawnCaster(mobType));
        }

        IEnumerator ISpawnCaster(MobType mobType)
        {
            bool spawn = false;
            // Every layer except 12 is tested.
            LayerMask mask = ~(1 << 12);
            do
            {
                RaycastHit hit;
                if (Physics.Raycast(SpawnInSquarePosition(), Vector3.down, out hit, 40f, mask))
                {
                    if (hit.collider.gameObject.tag == "Ground")
                    {
                        spawn = true;
                        Vector3 p = hit.point;
                        p.y += 2;
                        SpawnMob(mobType, p);
                    }
                }
                // Waits a second between attempts. The loop ends only after a ground hit, so it
                // keeps retrying until one succeeds.
                yield return new WaitForSeconds(1);
            } while (!spawn);
        }

        void SpawnMob(MobType mobType, Vector3 point)
        {
            Instantiate(GetMobInfo(mobType).prefab,
                            point,
                            Quaternion.Euler(Vector3.zero));
        }

        Vector3 SpawnInSquarePosition()
        {
            // Integer ranges are max-exclusive, so x runs from mobs_respawn_x0 to mobs_respawn_x1
            // minus 1. The ray starts at height 30 and reaches 40 units down.
            int x = Random.Range(mobs_respawn_x0, mobs_respawn_x1);
            int y = 30;
            int z = Random.Range(mobs_respawn_z0, mobs_respawn_z1);
            Vector3 pos = new Vector3(x, y, z);
            return pos;
        }

        public MobInfo GetMobInfo(MobType mobType)
        {
            for (int i = 0; i < mobInfo.Count; i++)
            {
                if (mobType == mobInfo[i].mobType)
                {
                    return mobInfo[i];
                }
            }
            // Returns null when no entry matches the type.
            return null;
        }
    }

    [System.Serializable]
    public class MobInfo
    {
        public string name;
        public MobType mobType;
        public GameObject prefab;
    }
}
