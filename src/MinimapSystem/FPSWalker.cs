/*
 * Moves a CharacterController from the input axes each physics step, with jumping and gravity.
 * Input and jumps are read only while grounded, so in the air the last horizontal velocity carries
 * on. Grounded is reset from the collision flags of each move.
 */
using UnityEngine;

namespace MinimapSystem
{
    public class FPSWalker : MonoBehaviour
    {
        public float speed = 6.0f;
        public float jumpSpeed = 8.0f;
        public float gravity = 20.0f;

        private Vector3 moveDirection = Vector3.zero;
        private bool grounded = false;

        //---------------------------------------------------
        // Functions: Monobehaviour
        //

        void FixedUpdate()
        {
            if (grounded)
            {
                moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
                moveDirection = transform.TransformDirection(moveDirection);
                moveDirection *= speed;

                // A jump sets the vertical speed to jumpSpeed, and gravity then lowers it by 0.4
                // each step at a gravity of 20 and a 0.02 second fixed step.
                if (Input.GetButton("Jump"))
                    moveDirection.y = jumpSpeed;
            }

            // Apply gravity
            moveDirection.y -= gravity * Time.deltaTime;

            // Move the controller, and set grounded true or false depending on whether we're standing on something
            CharacterController controller = GetComponent<CharacterController>();
            CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
            grounded = (flags & CollisionFlags.CollidedBelow) != 0;
        }
    }

}
