/*
 * Lets the player ride a boat. The interaction toggles between mounting and dismounting. Mounting
 * parents the player to the boat and starts a coroutine that steers it from the joystick axes each
 * frame. Dismounting ends that coroutine after its current frame. Stop and Run let other code
 * freeze or restore speed and turning while riding, and a raycast ahead blocks forward motion near
 * obstacles.
 */
using CnControls;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    public class Boat : MonoBehaviour, InteractingItem, IMount
    {
        public float MaxSpeed = 10;
        public float MaxR_speed = 100;
        bool under_control;
        Rigidbody rb;
        float speed;
        float current_speed;
        float r_speed;
        float current_rotate;
        Player player;
        // Start is called before the first frame update
        void Start()
        {
            rb = GetComponent<Rigidbody>();
            player = GameManager.Instance.player;
        }

        public void DoAction()
        {

            if (!under_control)
            {

                // Parenting makes the player follow every move the coroutine applies to the boat.
                player.transform.SetParent(transform);
                player.transform.position = transform.position;
                under_control = true;
                player.SetMount(this);
                StartCoroutine(IUnderControl());
            }
            else
            {
                player.transform.SetParent(null);
                under_control = false;
                player.NullMount();
            }
        }

        /// <summary>
        /// Speeds are reset to the maximum on each mount, so an earlier Stop does not carry over to
        /// the next ride.
        /// </summary>
        IEnumerator IUnderControl()
        {
            r_speed = MaxR_speed;
            speed = MaxSpeed;

            bool can_move = Cast();
            int castTimer = 0;
            do
            {
                castTimer++;
                // castTimer is never reset, so the first ten frames reuse the ray taken on entry
                // and every frame after that casts again.
                if (castTimer > 10)
                {
                    can_move = Cast();
                }
                float DY = CnInputManager.GetAxis("DY");
                // Only forward input moves the boat; negative DY is ignored, so there is no
                // reverse, while turning still works when the way ahead is blocked.
                if (DY > 0 && can_move)
                {
                    current_speed = speed * DY;
                    transform.position += transform.forward * Time.deltaTime * current_speed;
                }
                
                current_rotate = CnInputManager.GetAxis("DX") * r_speed * Time.deltaTime;
                transform.Rotate(0, current_rotate, 0);
                yield return null;
            } while (under_control);
        }

        public void Stop()
        {
            speed = 0;
            r_speed = 0;
        }

        public void Run()
        {
            speed = MaxSpeed;
            r_speed = MaxR_speed;
        }

        public bool IsMoving()
        {
            if(current_speed == 0 && current_rotate == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        bool Cast()
        {
            RaycastHit hit;
            LayerMask layermask = 1<< 10;
            // True means nothing on layer 10 lies within 3 units ahead, so the boat may move.
            return !Physics.Raycast(transform.position, transform.forward, out hit, 3, layermask);
        }

        public bool IsActive()
        {
            return true;
        }

        public InteractingType GetInteractingType()
        {
            if (!under_control)
            {
                return InteractingType.Take;
            }
            else
            {
                return InteractingType.Exit;
            }
        }
    }
}
