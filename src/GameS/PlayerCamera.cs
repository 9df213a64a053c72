/*
 * Turns mouse input into first-person look: vertical motion pitches this camera within a clamp,
 * and horizontal motion turns the player body.
 */
using UnityEngine;
using DG.Tweening;

namespace GameS
{
    public class PlayerCamera : MonoBehaviour
    {
        [SerializeField] float mouseClampY;
        public delegate void LookAtEvent();
        public LookAtEvent OnLookAtComplete;
        public Transform playerBody;

        private void Update()
        {
            CameraRotation();
        }

        void CameraRotation()
        {
            float mouseX = InputManager.MouseX * GameSettingsManager.mouseSensitivity / 10;
            float mouseY = InputManager.MouseY * GameSettingsManager.mouseSensitivity / 10;

            float xRotation = transform.localRotation.eulerAngles.x + -mouseY;
            // Euler angles come back in the range 0..360, so values above 180 are mapped to
            // negatives; 350 becomes -10, which the symmetric clamp then handles as intended.
            xRotation = (xRotation > 180) ? xRotation - 360 : xRotation;
            xRotation = Mathf.Clamp(xRotation, -mouseClampY, mouseClampY);
            transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
            playerBody.Rotate(Vector3.up * mouseX);
        }
    }
}
