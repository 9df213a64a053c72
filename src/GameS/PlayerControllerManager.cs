/*
 * Serializable controller data naming which PlayerType, Human or Dog, a controller represents.
 */
using UnityEngine;
using Photon.Pun;
using GameS;

namespace GameS
{
    [System.Serializable]
    public struct PlayerControllerData
    {
        public PlayerType controllerType;
    }

    public enum PlayerType
    {
        Human,
        Dog
    }
}
