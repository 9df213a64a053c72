/*
 * Third-person view used while the local player is ragdolled. Init places it near the player
 * camera and hides that camera. Update keeps it looking at the body while backing away, stopping
 * when something is within 0.3 units behind it. Disabling it shows the player camera again.
 */
using UnityEngine;

namespace GameS
{
    public class RagdollCamera : MonoBehaviour
    {
        private Transform target;

        private GameObject playerCamera;

        public void Init(Transform startPos, Transform target, GameObject playerCamera)
        {
            transform.position = RandomPos(startPos.position);
            transform.rotation = startPos.rotation;

            this.target = target;

            this.playerCamera = playerCamera;
            playerCamera.SetActive(false);

        }

        private Vector3 RandomPos(Vector3 pos)
        {
            Vector3 newPos = pos;

            // Offsets x and z by up to one unit either way and keeps the height.
            newPos.x = Random.Range(pos.x - 1, pos.x + 1f);
            newPos.z = Random.Range(pos.z - 1, pos.z + 1f);

            return newPos;
        }

        private void OnDisable()
        {
            playerCamera.SetActive(true);
        }

        private bool CameraBackObstacle()
        {
            if (Physics.Raycast(transform.position, -transform.forward, out RaycastHit hit, 0.3f))
            {
                return true;
            }

            return false;
        }

        private void Update()
        {
            if (target != null)
            {
                transform.LookAt(target.transform);
            }

            if (!CameraBackObstacle())
            {
                // Backs away at one unit per second along its own back direction.
                transform.Translate(Vector3.back * 1 * Time.deltaTime);
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawRay(transform.position, -transform.forward * 0.3f);
            Gizmos.color = Color.green;
        }
    }
}
