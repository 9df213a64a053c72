/*
 * One safe serves two steps. During the trying step it completes that step and makes the next
 * object selectable. During the opening step it makes the key selectable, swings open and disables
 * itself.
 */
using UnityEngine;
using DG.Tweening;

namespace GameS
{
    public class Try_to_open_save_SIN_Mission_Interactive : InteractiveObject
    {
        public InteractiveObject nextMissionInteractiveObject;
        public InteractiveObject keyInteractiveObject;

        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Try_to_open_safe_SIN)
            {
                Try_to_open_save_SIN_Mission.CompleteMission();
                nextMissionInteractiveObject.canSelect = true;
                return;
            }

            if (MissionsManager.Instance.currentMission == MissionNames.Open_safe_SIN)
            {
                Open_safe_SIN_Mission.CompleteMission();
                keyInteractiveObject.canSelect = true;
                // DOTween rotates the safe to -135 degrees around Y over one second.
                transform.DORotate(new Vector3(0, -135, 0), 1);
                enabled = false;
            }
        }
    }
}
