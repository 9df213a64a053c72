/*
 * A trigger box that tracks whether a Player-tagged collider is inside and whether the area is
 * active. It draws a half-transparent cube coloured by that state.
 */
using UnityEngine;

namespace GameS
{
    [RequireComponent(typeof(BoxCollider))]
    public class Area : MonoBehaviour
    {
        public AreaData data;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                data.isPlayerIn = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                data.isPlayerIn = false;
            }
        }

        public void ChangeActiveStatus(bool status)
        {
            data.isActive = status;
        }

        private void OnDrawGizmos()
        {
            Color color;

            // Green when active, red when the player is inside an inactive area, white otherwise.
            if (data.isActive)
                color = Color.green;
            else if (data.isPlayerIn && !data.isActive)
                color = Color.red;
            else color = Color.white;

            // Example: an alpha of 1 becomes 0.4.
            color.a /= 2.5f;

            Gizmos.color = color;
            Gizmos.DrawCube(transform.position, transform.localScale);
        }
    }
}
