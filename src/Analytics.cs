using UnityEngine;

namespace Survival
{
    /// <summary>
    /// There is no analytics service here: each event is written through Debug.Log.
    /// </summary>
    public class Analytics : MonoBehaviour
    {
        private static Analytics instance;
        public static Analytics Instance
        {
            get
            {
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
        }

        public void SendAnalyticsMessage(AEventType e)
        {
            Debug.Log("Analytics: " + e.ToString());
        }
    }
}
