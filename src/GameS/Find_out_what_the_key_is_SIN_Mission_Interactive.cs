/*
 * Completes the key-identifying step when used during that step; the script stays enabled, so only
 * the mission check ignores later uses.
 */
using UnityEngine;

namespace GameS
{
    public class Find_out_what_the_key_is_SIN_Mission_Interactive : InteractiveObject
    {
        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Find_out_what_the_key_is_SIN)
            {
                Find_out_what_the_key_is_SIN_Mission.CompleteMission();
            }
        }
    }
}
