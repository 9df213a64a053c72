/*
 * Moves the locally controlled player with a CharacterController. Each frame it sets walk or run
 * speed, moves along input relative to the body's facing, starts jumps and pushes down on slopes.
 * Jumps and kicks run as coroutines that move the controller each frame until it lands or hits a
 * ceiling. During a jump, isJumping blocks a new jump and the slope push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameS
{
    public class PlayerMove : MonoBehaviour
    {
        [System.Serializable]
        public struct PlayerMoveData
        {
            internal AnimatorController animatorController;
            internal CharacterController charController;
            internal PlayerController playerController;

            internal float movementSpeed;
            public float walkSpeed;
            public float runSpeed;
            public float gravity;

            public AnimationCurve jumpFallOff;
            public float jumpMiltiplier;
            internal bool isJumping;

            public float slopeForce;
            public float slopeForceRayLength;
        }

        public PlayerMoveData data;

        void InitComponents()
        {
            data.animatorController = GetComponent<AnimatorController>();
            data.charController = GetComponent<CharacterController>();
            data.playerController = GetComponent<PlayerController>();
        }

        private void Awake()
        {
            InitComponents();
        }

        void Update()
        {
            if (data.playerController.isPlayer)
            {
                PlayerMovement();
            }
        }

        void PlayerMovement()
        {
            // moveSpeed is 0.5 for any movement input and 0 otherwise; SetMovementSpeed raises it
            // to 1 when running.
            data.animatorController.SetFloat("moveSpeed", (InputManager.Horizontal != 0 || InputManager.Vertical != 0) ? 0.5f:0);

            SetMovementSpeed();

            float hSpeed = InputManager.Horizontal * data.movementSpeed;
            float vSpeed = InputManager.Vertical * data.movementSpeed;

            Vector3 moveVertical = transform.forward * vSpeed;
            Vector3 moveHorizontal = transform.right * hSpeed;

            // SimpleMove takes a per-second velocity and applies gravity itself, so no deltaTime
            // is used here.
            data.charController.SimpleMove(moveVertical + moveHorizontal);

            JumpInput();

            if (vSpeed != 0 || hSpeed != 0)
            {
                if (OnSlope())
                {
                    // On a slope, an extra downward move pushes the controller onto the surface;
                    // with gravity 10, height 2 and slopeForce 5, it moves 10 × 1 × 5 = 50 units
                    // per second.
                    data.charController.Move(Vector3.down * data.gravity * (data.charController.height / 2) * data.slopeForce * Time.deltaTime);
                }
            }

        }

        void SetMovementSpeed()
        {
            if (InputManager.Run)
            {
                if (InputManager.Horizontal != 0 || InputManager.Vertical != 0)
                {
                    // The sum always equals runSpeed; with walk 3 and run 6 it gives 3 + 3 = 6.
                    float speedOffset = (data.runSpeed - data.walkSpeed);
                    data.movementSpeed = data.walkSpeed + speedOffset;

                    data.animatorController.SetFloat("moveSpeed", 1f);
                }
                else
                { 
                    // Holding run without any movement input keeps the walk speed.
                    data.movementSpeed = data.walkSpeed;
                }
            }
            else
            {
                data.movementSpeed = data.walkSpeed;
            }
        }

        bool OnSlope()
        {
            if (data.isJumping)
                return false;

            // The ray reaches down half the controller height times slopeForceRayLength; any
            // normal that is not exactly straight up counts as a slope, so even slight tilts
            // qualify.
            if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, ((data.charController.height / 2) * data.slopeForceRayLength)))
                if (hit.normal != Vector3.up)
                    return true;
            return false;
        }

        void JumpInput()
        {
            if (InputManager.Jump && !data.isJumping)
            {
                data.isJumping = true;
                StartCoroutine(JumpEvent());
            }
        }

        public IEnumerator KickEvent(Vector3 dir)
        {
            float timeInAir = 0f;

            // Moves by dir per second each frame. The do-while always runs at least one frame and
            // ends once the controller is grounded or blocked above.
            do
            {
                data.charController.Move(dir * Time.deltaTime);
                timeInAir += Time.deltaTime;

                yield return null;
            } while (!data.charController.isGrounded && (data.charController.collisionFlags & CollisionFlags.Above) == 0);

            data.isJumping = false;
        }

        public IEnumerator JumpEvent()
        {
            // slopeLimit is raised to 90 for the jump and set back to 45 when it ends.
            data.charController.slopeLimit = 90f;
            float timeInAir = 0f;

            do
            {
                // The fall-off curve gives the upward force for the current time in air, scaled by
                // jumpMiltiplier, while SimpleMove's gravity keeps pulling down every frame.
                float jumpForce = data.jumpFallOff.Evaluate(timeInAir);
                data.charController.Move(Vector3.up * jumpForce * data.jumpMiltiplier * Time.deltaTime);
                timeInAir += Time.deltaTime;

                yield return null;
            } while (!data.charController.isGrounded && (data.charController.collisionFlags & CollisionFlags.Above) == 0);

            data.charController.slopeLimit = 45f;
            data.isJumping = false;
        }
    }
}
