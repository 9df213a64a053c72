/*
 * Waits for the first use of the DoorInteractive on the same object, then starts the night
 * door-key mission, unsubscribes and disables itself so this happens only once.
 */
using UnityEngine;

namespace GameS
{
    public class Find_DoorKeyDoorObject_Night_SIN_Mission_Interactive : MonoBehaviour
    {
        private DoorInteractive door;


        private void Start()
        {
            door = GetComponent<DoorInteractive>();
            door.OnUse += OnInteractive;
        }

        private void OnInteractive(GameObject actor)
        {
            Find_DoorKey_Night_SIN_Mission.AcceptMission();
            door.OnUse -= OnInteractive;
            enabled = false;
        }
    }
}
