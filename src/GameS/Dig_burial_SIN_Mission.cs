/*
 * Makes the burial-digging step current; completing it accepts the next step through
 * Try_to_open_save_SIN_Mission, which sets the safe-trying step.
 */
using UnityEngine;

namespace GameS
{
    public class Dig_burial_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Dig_burial_SIN;
            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Try_to_open_save_SIN_Mission.AcceptMission();
        }
    }
}
