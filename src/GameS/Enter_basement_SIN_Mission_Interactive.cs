using UnityEngine;

namespace GameS
{
    /// <summary>
    /// Completes the basement step only while that step is current.
    /// </summary>
    public class Enter_basement_SIN_Mission_Interactive : InteractiveObject
    {
        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Enter_basement_SIN)
            {
                Enter_basement_SIN_Mission.CompleteMission();
            }
        }
    }
}
