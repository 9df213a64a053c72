/*
 * Makes the meaning step current; completing it accepts the burial-digging step through
 * Dig_burial_SIN_Mission.
 */
using UnityEngine;

namespace GameS
{
    public class Find_out_what_that_means_SIN_Mission 
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Find_out_what_that_means_SIN;
            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Dig_burial_SIN_Mission.AcceptMission();
        }
    }
}
