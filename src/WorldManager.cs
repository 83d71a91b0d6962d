using UnityEngine;

namespace Survival
{
    /// <summary>
    /// Runs the game clock and hosts the weather's blends; the sun follows the weather.
    /// </summary>
    public class WorldManager : MonoBehaviour
    {
        private static WorldManager instance;
        public static WorldManager Instance
        {
            get
            {
                return instance;
            }
        }

        public WorldTime time;
        public Weather weather;
        /// <summary>
        /// Scaled seconds per game minute, so the clock stops while time is stopped.
        /// </summary>
        public float minuteTime = 1f;
        public Light sun;
        float minuteTimer;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            GUIManager.Instance.TimeRefresh(time);
        }

        void Update()
        {
            minuteTimer += Time.deltaTime;
            if (minuteTimer >= minuteTime)
            {
                minuteTimer -= minuteTime;
                time.ChangeMinute(1);
                GUIManager.Instance.TimeRefresh(time);
            }
            sun.intensity = weather.lightingScale;
            sun.shadowStrength = weather.shadowScale;
        }

        /// <summary>
        /// A copy: changing it leaves the world clock as it is until SetTime.
        /// </summary>
        public WorldTime GetTime()
        {
            WorldTime t = new WorldTime();
            t.day = time.day;
            t.hour = time.hour;
            t.minute = time.minute;
            return t;
        }

        public void SetTime(WorldTime t)
        {
            time = t;
            GUIManager.Instance.TimeRefresh(time);
        }
    }
}
