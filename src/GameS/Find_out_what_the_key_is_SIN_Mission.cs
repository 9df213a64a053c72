/*
 * Makes the key-identifying step current; completing it accepts the rusted-lock step through
 * Break_a_rusted_lock_SIN_Mission.
 */
using UnityEngine;

namespace GameS
{
    public class Find_out_what_the_key_is_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Find_out_what_the_key_is_SIN;
            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
            Break_a_rusted_lock_SIN_Mission.AcceptMission();
        }
    }
}
