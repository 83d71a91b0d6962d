using UnityEngine;
using UnityEngine.UI;

namespace Survival
{
    /// <summary>
    /// One item pop-up of NotificationManager's queue: its icon and its text.
    /// </summary>
    public class Notification : MonoBehaviour
    {
        public Image image;
        public Text text;

        public void SetActive(bool b)
        {
            gameObject.SetActive(b);
        }

        public void Hide()
        {
            Destroy(gameObject);
        }
    }
}
