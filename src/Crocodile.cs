/*
 * Adds water detection to an aggressive mob: once per second a downward ray decides whether the
 * crocodile is in water, and the visible mesh and animator follow that state.
 */
using UnityEngine;

namespace Survival
{
    public class Crocodile : AgrMob, IMob
    {
        bool inWater;
        public Transform mesh;
        float checkWaterTimer = -1;


        protected override void SpecAction()
        {
            // Starts at -1 so the first active frame checks at once. After that the timer is
            // refilled to 1 second.
            if (checkWaterTimer > 0)
            {
                checkWaterTimer -= Time.deltaTime;
            }
            if (checkWaterTimer < 0)
            {
                CheckWater();
                checkWaterTimer = 1;
            }
        }

        void CheckWater()
        {
            // Only layers 4 and 10 are tested, within 5 units. A ray that hits nothing leaves the
            // state unchanged, and a hit on any non-water tag counts as leaving water.
            LayerMask mask = (1 << 4) | (1 << 10);
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 5f, mask))
            {
                if (hit.collider.tag == "water")
                {
                    if (!inWater)
                    {
                        inWater = true;
                        // Sinks the mesh half a unit, applied only when the state changes.
                        mesh.transform.localPosition = new Vector3(0, -0.5f, 0);
                        anim.SetBool("inWater", true);
                    }
                }
                else
                {
                    if (inWater)
                    {
                        inWater = false;
                        anim.SetBool("inWater", false);
                        mesh.transform.localPosition = Vector3.zero;
                    }
                }
            }
        }
    }
}
