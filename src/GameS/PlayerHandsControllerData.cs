/*
 * Serializable settings for a player's hands: camera, throw point, throw power and hand object
 * managers. The owning controller, held item, its PropType and the hands animator are internal
 * runtime state.
 */
using UnityEngine;
using Photon.Pun;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct PlayerHandsControllerData
    {
        internal PlayerController playerController;
        internal GameObject TakenItem;
        internal PropType takenItemType;
        internal AnimatorController handsAnimatorController;
        public HandsObjectsManager[] handObjectsManagers;
        public Camera playerCamera;
        public Transform throwPoint;
        public float throwPower;
    }
}
