/*
 * Makes the safe-trying step (enum Try_to_open_safe_SIN) current; completing it accepts the
 * combination-finding step.
 */
using UnityEngine;

namespace GameS
{
    public class Try_to_open_save_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Try_to_open_safe_SIN;
            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Find_combination_SIN_Mission.AcceptMission();

        }
    }
}
