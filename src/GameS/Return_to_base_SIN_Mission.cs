/*
 * Makes the return-to-base step current; its completion does nothing, which ends this mission
 * chain.
 */
using UnityEngine;

namespace GameS
{
    public class Return_to_base_SIN_Mission 
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Return_to_base_SIN;
            Mission.AcceptMission();
        }

        public static void CompleteMission()
        {
        }
    }
}
