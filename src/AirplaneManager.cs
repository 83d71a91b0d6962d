using System.Collections;
using UnityEngine;

namespace Survival
{
    /// <summary>
    /// Sends a supply airplane over the player each period and hands out the load they pick.
    /// loadType entries are the possible loads; current_loads index into it.
    /// </summary>
    public class AirplaneManager : MonoBehaviour
    {
        private static AirplaneManager instance;
        public static AirplaneManager Instance
        {
            get
            {
                return instance;
            }
        }

        public Airplane airplane;
        public float period = 300;
        public float height = 20;
        public TaskReward[] loadType;
        public int[] current_loads;
        Load current_load;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            StartCoroutine(IFlights());
        }

        IEnumerator IFlights()
        {
            do
            {
                yield return new WaitForSeconds(period);
                SpawnAirplane();
            } while (true);
        }

        /// <summary>
        /// The airplane starts 300 units behind the player and drops its load when it is above them.
        /// </summary>
        void SpawnAirplane()
        {
            Vector3 pos = GameManager.Instance.player.transform.position;
            pos.y = height;
            pos.z -= 300;
            Instantiate(airplane, pos, Quaternion.identity);
        }

        public void SetCurrentLoads(int[] loads, Load load)
        {
            current_loads = loads;
            current_load = load;
        }

        public void AddLoads()
        {
            for (int i = 0; i < current_loads.Length; i++)
            {
                Inventory.Instance.AddItem(loadType[current_loads[i]].itemType, loadType[current_loads[i]].count);
            }
            current_load.WasPicked();
        }
    }
}
