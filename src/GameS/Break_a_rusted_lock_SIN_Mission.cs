/*
 * Makes the rusted-lock step the current mission and runs the shared Mission.AcceptMission;
 * completing it accepts the basement step next.
 */
using UnityEngine;

namespace GameS
{
    public class Break_a_rusted_lock_SIN_Mission 
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Break_a_rusted_lock_SIN;
            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Enter_basement_SIN_Mission.AcceptMission();
        }
    }
}
