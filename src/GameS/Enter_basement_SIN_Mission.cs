/*
 * Makes the basement step current; completing it accepts the return-to-base step, whose own
 * completion does nothing.
 */
using UnityEngine;

namespace GameS
{
    public class Enter_basement_SIN_Mission 
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Enter_basement_SIN;
            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Return_to_base_SIN_Mission.AcceptMission();
        }
    }
}
