/*
 * Forwards trigger enter and exit events from any collider to the IMob found on this object or a
 * parent.
 */
using UnityEngine;

namespace Survival
{
    public class MobTrigger : MonoBehaviour
    {
        IMob imob;

        void Awake()
        {
            imob = GetComponentInParent<IMob>();
        }

        void OnTriggerEnter(Collider other)
        {
            imob.TrigEnter();
        }

        void OnTriggerExit(Collider other)
        {
            imob.TrigExit();
        }
    }
}
