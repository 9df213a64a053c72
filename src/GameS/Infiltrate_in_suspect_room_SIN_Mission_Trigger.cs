/*
 * When an object tagged Player enters during the suspect-room step, completes that step and makes
 * the next object selectable; the trigger stays active, so only the mission check guards against
 * repeats.
 */
using UnityEngine;

namespace GameS
{
    public class Infiltrate_in_suspect_room_SIN_Mission_Trigger : MonoBehaviour
    {
        public InteractiveObject nextMissionInteractiveObject;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player" && MissionsManager.Instance.currentMission == MissionNames.Infiltrate_in_suspect_room_SIN)
            {
                Infiltrate_in_suspect_room_SIN_Mission.CompleteMission();
                nextMissionInteractiveObject.canSelect = true;
            }
        }
    }
}
