/*
 * Walks the object with its CharacterController from Vertical and Horizontal input along its own
 * forward and right axes; Start fills a missing controller from the same object.
 */
using UnityEngine;

namespace AQUAS
{
    public class AQUAS_Walk : MonoBehaviour
    {
        public CharacterController m_controller;
        public float m_moveSpeed = 10.0f;

        void Start()
        {
            if(m_controller == null)
            {
                m_controller = GetComponent<CharacterController>();
            }
        }

        void Update()
        {
            if (m_controller != null && m_controller.enabled)
            {
                // With Vertical at 1 and speed 10 this is 10 units per second, so at 0.02 s per
                // frame it moves 0.2.
                Vector3 forward = Input.GetAxis("Vertical") * transform.TransformDirection(Vector3.forward) * m_moveSpeed;
                m_controller.Move(forward * Time.deltaTime);

                Vector3 leftRight = Input.GetAxis("Horizontal") * transform.TransformDirection(Vector3.right) * m_moveSpeed;
                m_controller.Move(leftRight * Time.deltaTime);

                m_controller.SimpleMove(Physics.gravity);
            }
        }
    }
}
