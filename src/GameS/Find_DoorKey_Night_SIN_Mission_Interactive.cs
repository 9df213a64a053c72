/*
 * Key pickup with no mission check: any interaction completes the door-key mission, unlocks the
 * linked door and hides the key.
 */
using UnityEngine;

namespace GameS
{
    public class Find_DoorKey_Night_SIN_Mission_Interactive : InteractiveObject
    {
        public DoorInteractive lockedDoor;
        public override void OnInteractive(GameObject actor)
        {
            Find_DoorKey_Night_SIN_Mission.CompleteMission();
            lockedDoor.isLocked = false;
            gameObject.SetActive(false);
        }
    }
}
