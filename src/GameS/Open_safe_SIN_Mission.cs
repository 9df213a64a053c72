/*
 * Makes the safe-opening step current; completing it does nothing here, because the safe key
 * accepts the next step itself.
 */
using UnityEngine;

namespace GameS
{
    public class Open_safe_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Open_safe_SIN;
            Mission.AcceptMission();

        }

        public static void CompleteMission()
        {

        }
    }
}
