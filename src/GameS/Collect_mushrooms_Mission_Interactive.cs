/*
 * Mushroom pickup that only the dog player can select; interacting during the mushroom mission
 * counts one mushroom and destroys the object, and at any other step nothing happens.
 */
using UnityEngine;

namespace GameS
{
    public class Collect_mushrooms_Mission_Interactive : InteractiveObject
    {
        public override void Start()
        {
            base.Start();

            if (GameNetworkManager.playerRole != PlayerType.Dog)
            {
                canSelect = false;
            }
        }

        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Collect_mushrooms_VAC)
            {
                Collect_mushrooms_VAC_Mission.PickUpMushroom();
                Destroy(gameObject);
            }
        }
    }
}
