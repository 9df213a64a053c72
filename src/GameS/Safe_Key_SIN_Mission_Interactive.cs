/*
 * Key inside the safe: while the safe-opening step is current, using it accepts the
 * key-identifying step directly, makes the next object selectable and hides the key.
 */
using UnityEngine;

namespace GameS
{
    public class Safe_Key_SIN_Mission_Interactive : InteractiveObject
    {
        public InteractiveObject nextMissionInteractiveObject;
        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Open_safe_SIN)
            {
                Find_out_what_the_key_is_SIN_Mission.AcceptMission();
                nextMissionInteractiveObject.canSelect = true;
                gameObject.SetActive(false);
            }
        }
    }
}
