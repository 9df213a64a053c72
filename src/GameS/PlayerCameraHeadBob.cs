/*
 * Drives the camera's head-bob animator each frame from movement input and from the move speed
 * that the parent PlayerMove writes to its own animator.
 */
using UnityEngine;

namespace GameS
{
    public class PlayerCameraHeadBob : MonoBehaviour
    {
        AnimatorController animatorController;
        PlayerMove playerMove;

        private void Start()
        {
            animatorController = GetComponent<AnimatorController>();
            playerMove = GetComponentInParent<PlayerMove>();
        }

        void Animator()
        {
            animatorController.SetBool("isMove", InputManager.Vertical != 0 || InputManager.Horizontal != 0);
            // Copies the moveSpeed parameter that PlayerMove sets (0, 0.5 or 1), so the bob
            // follows standing, walking or running.
            animatorController.SetFloat("speed", playerMove.data.animatorController.GetFloat("moveSpeed"));
        }

        private void Update()
        {
            Animator();
        }
    }
}
