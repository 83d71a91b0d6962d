// Stand-in for Standard Assets' FirstPersonController (an outside package): the fields the project's
// scripts set, and walking by the joystick axes. Written from the callers, not from the package.
using CnControls;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public float m_RunSpeed = 10;
        public float m_JumpSpeed = 10;
        public bool playingSteps = true;

        /// <summary>While the CharacterController is enabled, walks along the level forward and right
        /// by the axes "DY" and "DX" at m_RunSpeed.</summary>
        void Update()
        {
            CharacterController controller = GetComponent<CharacterController>();
            if (controller == null || !controller.enabled) return;
            Vector3 forward = transform.forward, right = transform.right;
            forward.y = 0;
            right.y = 0;
            Vector3 move = forward.normalized * CnInputManager.GetAxis("DY") + right.normalized * CnInputManager.GetAxis("DX");
            transform.position += move * m_RunSpeed * Time.deltaTime;
        }
    }
}
