/*
 * Handles both the wrench and the rusted lock with one script, and isLock tells them apart. While
 * the key step is current, touching either object completes that step. After that, the wrench must
 * be picked up before the lock will unlock its door.
 */
using UnityEngine;

namespace GameS
{
    public class Break_a_rusted_lock_SIN_Mission_Interactive : InteractiveObject
    {
        public DoorInteractive lockedDoor;
        /// <summary>
        /// This field is static, so the lock instance sees the wrench instance's pickup; every
        /// instance's Start clears it.
        /// </summary>
        public static bool haveWrench;
        public bool isLock;

        public override void Start()
        {
            base.Start();
            haveWrench = false;
        }

        public override void OnInteractive(GameObject actor)
        {
            if (MissionsManager.Instance.currentMission == MissionNames.Find_out_what_the_key_is_SIN)
            {
                Find_out_what_the_key_is_SIN_Mission.CompleteMission();
                return;
            }

            if (MissionsManager.Instance.currentMission == MissionNames.Break_a_rusted_lock_SIN)
            {
                if (!isLock)
                {
                    gameObject.SetActive(false);
                    haveWrench = true; 
                    return;
                }

                if (haveWrench)
                {
                    Break_a_rusted_lock_SIN_Mission.CompleteMission();
                    lockedDoor.isLocked = false;
                    gameObject.SetActive(false);
                }
            }

        }
    }
}
