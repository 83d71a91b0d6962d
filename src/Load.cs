/*
 * A dropped supply crate that shows its name and sprite and, when used, offers three random loads
 * through the airplane manager's load screen. After pickup it can no longer be used and is
 * destroyed 30 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    public class Load : MonoBehaviour, DescriptionObject, InteractingItem
    {
        public string _name;
        public Sprite sprite;
        public bool isActive = true;
        int[] loads = new int[3];

        public string GetName()
        {
            return _name;
        }

        public Sprite GetSprite()
        {
            return sprite;
        }

        public GameObject gObject()
        {
            return gameObject;
        }

        /// <summary>
        /// A fixed 1 keeps the target bar full.
        /// </summary>
        public float GetHp()
        {
            return 1;
        }

        // Start is called before the first frame update
        void Start()
        {
            int max = AirplaneManager.Instance.loadType.Length;

            for (int i = 0; i < 3; i++)
            {
                // Each of the three draws is an index from 0 to Length - 1, since the integer
                // Random.Range excludes its maximum; repeats are possible.
                loads[i] = Random.Range(0, max);
            }
        }

        public void DoAction()
        {
            AirplaneManager.Instance.SetCurrentLoads(loads, this);          
            GUIManager.Instance.LoadCanvas();
        }

        public void WasPicked()
        {
            isActive = false;
            StartCoroutine(DestroyDelay());
        }

        public bool IsActive()
        {
            return isActive;
        }

        /// <summary>
        /// Counts down frame time instead of using WaitForSeconds; the crate stays in the scene,
        /// inactive, for about 30 seconds.
        /// </summary>
        IEnumerator DestroyDelay()
        {
            float t = 30;
            do
            {
                yield return null;
                t -= Time.deltaTime;
            } while (t > 0);
            Destroy(this.gameObject);
        }

        public InteractingType GetInteractingType()
        {
            return InteractingType.Take;
        }
    }
}
