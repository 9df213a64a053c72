/*
 * Makes the combination step current; completing it accepts the safe-opening step through
 * Open_safe_SIN_Mission.
 */
namespace GameS
{
    public class Find_combination_SIN_Mission
    {
        public static void AcceptMission()
        {
            MissionsManager.Instance.currentMission = MissionNames.Find_combination_SIN;
            Mission.AcceptMission();
        }

        public static void CompleteMission() 
        {
            Open_safe_SIN_Mission.AcceptMission();
        }
    }
}
