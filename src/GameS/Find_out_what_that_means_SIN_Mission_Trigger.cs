/*
 * Completes the meaning step when the cursor enters this collider while the player stands within
 * radius, then makes the next object selectable and disables the script.
 */
using UnityEngine;

namespace GameS
{
    public class Find_out_what_that_means_SIN_Mission_Trigger : MonoBehaviour
    {
        public float radius;
        public InteractiveObject nextMissionInteractiveObject;

        private void OnMouseEnter()
        { 
            // GameManager.Instance must be a GameSingleManager for this cast to work. The distance
            // test is strict, so with a radius of 3 a distance of 3 does not count.
            if (MissionsManager.Instance.currentMission == MissionNames.Find_out_what_that_means_SIN &&
                Vector3.Distance(((GameSingleManager)GameManager.Instance).player.transform.position, transform.position) < radius)
            {
                Find_out_what_that_means_SIN_Mission.CompleteMission();
                nextMissionInteractiveObject.canSelect = true;

                enabled = false;
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(transform.position, radius);
        }
    }
}
