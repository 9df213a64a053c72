/*
 * During the strange-object step, shows the matching note, completes the step, makes the next
 * mission object selectable and disables itself; at other steps it ignores interaction.
 */
using UnityEngine;

namespace GameS
{
    public class Find_something_strange_SIN_Mission_Interactive : InteractiveObject
    {
        public InteractiveObject nextMissionInteractiveObject;

        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Find_something_strange_SIN)
            {
                NotesManager.Instance.ShowNote(MissionNames.Find_something_strange_SIN.ToString());

                Find_something_strange_SIN_Mission.CompleteMission();
                nextMissionInteractiveObject.canSelect = true;
                enabled = false;
            }
        }
    }
}
