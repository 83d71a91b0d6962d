/*
 * Runs the player's survival stats, movement modes and hooks into the other game managers. Hp and
 * satiety live on a 0 to 1 scale: Hunger drains satiety on a 2-second timer and then damages hp,
 * while Eat and Heal refill them. Experience runs through the levelExp table. Walking and swimming
 * are switched by a downward water cast every half second, and mounting or fishing disables the
 * CharacterController through CanMove. Init has to run before the rest, since it fetches the
 * controller components and starts the distance-tracking coroutine that reports walk or swim
 * distance to TaskManager. GetData and SetData copy the state through PlayerData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Characters.FirstPerson;

namespace Survival
{
 public class Player : MonoBehaviour
{
    /// <summary>
    /// Experience needed to finish each level, indexed by the current level: at level 1 the bar
    /// fills at 100.
    /// </summary>
    public int[] levelExp = { 0, 100, 200, 500, 1000, 2000, 5000, 7500, 10000, 20000 };

    private float speed = 5;
    private float swim_speed = 2;
    private float jump_speed = 7;

    private float maxHp = 1;
    private float maxSatiety = 1;
    private float hp;
        public float Hp
        {
            get
            {
                return hp;
            }
        }
    private float satiety;
        public float Satiety
        {
            get
            {
                return satiety;
            }
        }

    private bool isAttack;
    private float sat_timer;

    [SerializeField]
    private int exp;
        public int Exp
        {
            get
            {
                return exp;
            }
        }
        public float ExpPercent
        {
            get
            {
                // Share of the current level's requirement already earned: exp 50 at level 1 gives
                // 50 / 100 = 0.5.
                return (float)exp / levelExp[level];
            }
        }
    [SerializeField]
    private int level;
        public int Level
        {
            get
            {
                return level;
            }
        }


    public bool near_workbench = false;
    public bool near_stove = false;
    public bool near_fire = false;
    public IMount current_mount = null;

    private bool CalculateTravelDist = true;

    private bool canMove;

    private PlayerData playerData = new PlayerData();
        public List<Pet> pets = new List<Pet>();

    public PlayerState playerState;

    private float waterCheckTimer;

    //damage
    private float damageCD;

    //components
    private FirstPersonController first_person;
    private CharacterController characterController;

    public AudioSource aud_receiveDamage0;
    public AudioSource aud_receiveDamage1;
    public AudioSource aud_pickUp;
    public AudioSource aud_swimming;

    //---------Update-------//

    private void Update()
    {
        // While attack is held, the weapon's Attack is called every frame.
        if (isAttack)
            WeaponManager.Instance.Attack();

        sat_timer -= Time.deltaTime;
        if (sat_timer <= 0)
        {
            // Every 2 seconds one hunger tick runs: full satiety of 1 drains by 0.01 per tick, so
            // about 200 seconds to empty.
            Hunger();
            sat_timer = 2;
        }

        waterCheckTimer += Time.deltaTime;
        if(waterCheckTimer > 0.5f)
        {
            waterCheckTimer = 0;
            // The water check is skipped while movement is disabled, so mounting or fishing never
            // flips the swim state.
            if(canMove)
                CheckWater();
        }

        if (damageCD > 0)
            damageCD -= Time.deltaTime;


    }

        public void FirstInit()
        {
            level = 1;
        }

    public void Init()
    {
        // Hp and satiety start full at 1.
        hp = maxHp;
        satiety = maxSatiety;
        sat_timer = 2;
        first_person = GetComponent<FirstPersonController>();
            characterController = GetComponent<CharacterController>();
        // Walking speed is applied through the first-person controller's run speed.
        first_person.m_RunSpeed = speed;
        canMove = true;

        damageCD = 0;

        StartCoroutine(ITraveled());

        // Replaces the pet list with every Pet found in the scene.
        FindPets();
    }

    public void AttackOn()
    {
        isAttack = true;
    }

    public void AttackOff()
    {
        isAttack = false;
    }

    /// <summary>
    /// Every pet gets the target, but pets already fighting ignore it in SendEnemy.
    /// </summary>
    public void SendToPets(GameObject gObject)
    {
        for(int i = 0; i < pets.Count; i++)
        {
            pets[i].SendEnemy(gObject);
        }
    }

    private void FindPets()
    {
        pets.Clear();
        pets.AddRange(FindObjectsOfType<Pet>());
    }

    //-------------------------------------Stats--------------------------------------//
     #region Stats
    private void Hunger()
    {
        // Once satiety is 0, each tick deals 1 point of hunger damage, which ReceiveDamage scales
        // to 0.01 hp.
        if (satiety > 0)
        {
            satiety -= 0.01f;
            if (satiety < 0)
            {
                satiety = 0;
            }

            // Rewards are refreshed after every tick that leaves satiety under 0.5, not only on
            // the crossing.
            if(satiety < 0.5f)
            {
                GUIManager.Instance.RefreshRewards();
            }

            GUIManager.Instance.BarsRefresh();
        }
        else
        {
            ReceiveDamage(1, DmgType.Hunger);
        }
    }

    public void Eat(float value)
    {
        // Satiety is capped at 1; eating 0.3 at 0.9 gives 1.
        satiety += value;
        if (satiety > 1)
            satiety = 1;

        if(satiety > 0.5f)
        {
            GUIManager.Instance.RefreshRewards();
        }

        GUIManager.Instance.BarsRefresh();
    }

    public void Heal(float value)
    {
        hp += value;
        // Hp is capped at the fixed value 1.
        if (hp > 1)
            hp = 1;

        if (hp > 0.5f)
        {
            GUIManager.Instance.RefreshRewards();
        }

        GUIManager.Instance.BarsRefresh();
    }

   
    public void GainExp(int value)
    {
        // Only shows a notification; the experience itself is added by SetExp.
        NotificationManager.Instance.XpNotification(value);

    }

    /// <summary>
    /// At most one level is gained per call, with the surplus carried over: level 1 with exp 80
    /// plus 50 gives 130, which becomes exp 30 at level 2.
    /// </summary>
    public void SetExp(int value)
    {
        exp += value;
        if (exp >= levelExp[level])
        {
            exp = exp - levelExp[level];
            level++;
        }
        GUIManager.Instance.BarsRefresh();
    }
   
    #endregion
    //--------------------------------- interract----------------------------------------//
    public void InterractWithBuild(RecipeDemand rd, bool b)
    {
        // Only workbench, stove and bonfire have flags; other demands are ignored.
        if(rd == RecipeDemand.Workbench)
        {
            near_workbench = b;
        }else if(rd == RecipeDemand.Stove)
        {
            near_stove = b;
        }else if(rd == RecipeDemand.Bonfire)
        {
            near_fire = b;
        }
    }

    //--------------------------------- interract----------------------------------------//
    public GardenBed FindNearestGardenbed()
    {
        // Only beds with no plant within 5 units count; null when none qualify.
        GardenBed[] gardenBeds = FindObjectsOfType<GardenBed>();
        GardenBed nearest = null;
        float dist = 5;
        if (gardenBeds != null)
        {
            for (int i = 0; i < gardenBeds.Length; i++)
            {
                float distance = Vector3.Distance(gardenBeds[i].transform.position, transform.position);
                if (dist > distance && gardenBeds[i].plant == null)
                {
                    dist = distance;
                    nearest = gardenBeds[i];
                }
            }
        }

        return nearest;
    }

    //--------------------------------- DAMAGE----------------------------------------//
    public void ReceiveDamage(float damage, DmgType dmgType)
    {
        // Hits within 0.75 seconds of the last accepted one are dropped entirely.
        if(damageCD <= 0)
        {
            // Damage arrives in points and is scaled by 0.01 to the 0 to 1 bar, so 25 damage
            // removes 0.25 hp.
            damage *= 0.01f;
            hp -= damage;
            if(hp < 0.5f)
            {
                GUIManager.Instance.RefreshRewards();
            }

            // Lose is called when hp reaches 0, but the rest of the method still runs afterwards.
            if (hp <= 0)
            {
                GameManager.Instance.Lose();
            }
            GUIManager.Instance.BarsRefresh();

            damageCD = 0.75f;

            // Only mob damage flashes the damage image and plays one of two hurt sounds, picked
            // with equal odds.
            if(dmgType == DmgType.Mobs)
            {
                GUIManager.Instance.DamageImage();
                int rnd = Random.Range(0, 2);
                if (rnd == 0)
                {
                    aud_receiveDamage0.Play();
                }
                else
                {
                    aud_receiveDamage1.Play();
                }
            }
        }
    }

    //----------------------------Movement-----------------------------//
    public void SetState(PlayerState state)
    {
        playerState = state;

        // Walking uses speed 5 and swimming speed 2; the jump speed is 7 in both.
        if (state == PlayerState.Walking)
        {
            first_person.m_RunSpeed = speed;
            first_person.m_JumpSpeed = jump_speed;

            WeaponManager.Instance.WaterState(false);

        }
        else if (state == PlayerState.Swiming)
        {
            WeaponManager.Instance.WaterState(true);
            first_person.m_RunSpeed = swim_speed;
            first_person.m_JumpSpeed = jump_speed;

            GUIManager.Instance.SetGameMode();
        }
    }

        public void SetMount(IMount mount)
        {
            current_mount = mount;
            CanMove(false);
        }

        public void NullMount()
        {
            current_mount = null;
            CanMove(true);
        }

    /// <summary>
    /// Without a mount, fishing disables movement; with one, the movement flag stops the mount or
    /// starts it running.
    /// </summary>
    public void Fishing(bool f)
    {
            if(current_mount == null)
            {
                CanMove(f);
            }
            else
            {
                if(f == false)
                {
                    current_mount.Stop();
                }
                else
                {
                    current_mount.Run();
                }
            }
    }

    private void CanMove(bool can)
    {
        if(can == true)
        {
                characterController.enabled = true;
            canMove = true;
        }
        else
        {
                characterController.enabled = false;
            canMove = false;
            // Turning movement off while swimming forces the walking state back and swaps the swim
            // sound for footsteps, because CheckWater is skipped until movement returns.
            if(playerState != PlayerState.Walking)
            {
                    SetState(PlayerState.Walking);
                    aud_swimming.Stop();
                    first_person.playingSteps = true;
            }
        }
    }

    //-------------------------------------WATER--------------------------------------//
    public void CheckWater()
    {
        LayerMask lMask = 1 << 4 | 1 << 9 | 1 << 10;
        RaycastHit hit;
        // Casts 1.5 units down on layers 4, 9 and 10. A miss changes nothing, and a switch happens
        // only while movement is enabled.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 1.5f, lMask))
        {
            if (hit.collider.tag == "water")
            {
                if (playerState != PlayerState.Swiming)
                {
                        if (canMove == true)
                        {
                    SetState(PlayerState.Swiming);
                                aud_swimming.Play();
                                first_person.playingSteps = false;
                        }
                }
            }
            else
            {
                if (playerState == PlayerState.Swiming)
                {
                        if (canMove == true)
                        {
                    SetState(PlayerState.Walking);
                            aud_swimming.Stop();
                            first_person.playingSteps = true;
                        }
                }
            }
        }

    }

        #region Online
        private IEnumerator ITraveled()
        {
            // The first position is taken a frame later, after a load has moved the player.
            yield return null;
            Vector3 prevPos = transform.position;

            do
            {
                // Samples once a second. A step of 0.1 units or less is not reported, and riding
                // counts as swimming distance.
                yield return new WaitForSeconds(1);

                float distance = Vector3.Distance(prevPos, transform.position);
                if (distance > 0.1f)
                {
                    if ((playerState == PlayerState.Walking)&&(current_mount == null))
                    {
                        TaskManager.Instance.SendTask(TaskType.Move_walk, distance);
                    }
                    else if ((playerState == PlayerState.Swiming) || (current_mount != null))
                    {
                        TaskManager.Instance.SendTask(TaskType.Move_swim, distance);
                    }
                }
                prevPos = transform.position;

            } while (CalculateTravelDist);
        }

        #endregion
    public void PlayPickUp()
    {
        aud_pickUp.Play();
    }

        #region DATA

        /// <summary>
        /// The same PlayerData instance is filled and returned on every call, so a later call
        /// overwrites what an earlier caller holds. It also reads the weapon manager's current
        /// weapon, which must be set.
        /// </summary>
        public PlayerData GetData()
        {
            playerData.hp = hp;
            playerData.satiety = satiety;
            playerData.exp = exp;
            playerData.level = level;
            playerData.position = transform.position;
            playerData.rotation = transform.rotation;
            playerData.current_weapon = WeaponManager.Instance.current_weapon.GetItemType();

            return playerData;
        }

        /// <summary>
        /// Restores values directly, without clamping, refreshing the bars or checking for a loss.
        /// </summary>
        public void SetData(PlayerData _playerData)
        {
            hp = _playerData.hp;
            satiety = _playerData.satiety;
            exp = _playerData.exp;
            level = _playerData.level;
            transform.position = _playerData.position;
            transform.rotation = _playerData.rotation;

            WeaponManager.Instance.SelectWeapon(_playerData.current_weapon);
        }
        #endregion
       /// <summary>
       /// Sets hp outright, bypassing the damage cooldown and the cap of 1, and still calls Lose
       /// when it reaches 0 or below.
       /// </summary>
       public void ChangeHp(float value)
        {
            hp = value;
            GUIManager.Instance.BarsRefresh();
            if (hp <= 0)
            {
                GameManager.Instance.Lose();
            }
        }
}

/// <summary>
/// Serializable snapshot of the player as filled by GetData and applied by SetData.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public float hp;
    public float satiety;
    public int exp;
    public int level;

    public Vector3 position;
    public Quaternion rotation;
    public ItemType current_weapon;
}

}
