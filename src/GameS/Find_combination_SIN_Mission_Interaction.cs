/*
 * During the combination step, completes it, which moves the chain on to opening the safe, then
 * hides the object; at other steps it ignores interaction.
 */
using UnityEngine;

namespace GameS
{
    public class Find_combination_SIN_Mission_Interaction : InteractiveObject
    {
        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Find_combination_SIN)
            {
                Find_combination_SIN_Mission.CompleteMission();
                gameObject.SetActive(false);
                enabled = false;
            }
        }
    }
}
