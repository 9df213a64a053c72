/*
 * During the book step, shows the note whose object name equals the enum name, completes the step
 * and disables itself; at other steps it ignores interaction.
 */
using UnityEngine;

namespace GameS
{
    public class Find_a_book_SIN_Mission_Interactive : InteractiveObject
    {
        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Find_a_book_SIN)
            {
                NotesManager.Instance.ShowNote(MissionNames.Find_a_book_SIN.ToString());

                Find_a_book_SIN_Mission.CompleteMission();
                enabled = false;
            }
        }
    }
}
