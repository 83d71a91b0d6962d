/*
 * Flies the object straight along its forward axis, drops one copy of the load prefab once it has
 * covered 300 units, and destroys itself after 600. At the default speed of 20 that means a drop
 * at 15 seconds and removal at 30.
 */
using UnityEngine;

namespace Survival
{
    public class Airplane : MonoBehaviour
    {
        public float speed = 20;
        public Load load;
        public float way;
        bool loadIsDropped;
        // Update is called once per frame
        void Update()
        {
            float step = speed * Time.deltaTime;
            transform.position += transform.forward * step;
            way += step;
            if (way > 300 && !loadIsDropped)
            {
                DropLoad();
            }
            if (way > 600)
            {
                Hide();
            }
        }

        void DropLoad()
        {
            loadIsDropped = true;
            Vector3 pos = transform.position;
            pos.y -= 2;
            Load newLoad = Instantiate(load, pos, transform.rotation);
            // Random.Range with ints excludes the maximum, so the forward push is 5 to 14; the
            // load prefab must carry a Rigidbody.
            int rn = UnityEngine.Random.Range(5, 15);
            Rigidbody rb = newLoad.GetComponent<Rigidbody>();
            rb.AddForce(transform.forward * rn, ForceMode.Impulse);
            rb.AddTorque(transform.right * 3, ForceMode.Impulse);
        }

        void Hide()
        {
            Destroy(gameObject);
        }
    }
}
